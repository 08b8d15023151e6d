// Namespaces that files import and take nothing from: Notes.xaml.cs (General), Onyx/OnyxClass.cs (Scheduler, CmdClient).
namespace RALMEFEN.General
{
}

namespace RALMEFEN.Scheduler
{
}

namespace RALMEFEN.CmdClient
{
}
