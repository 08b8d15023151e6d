// Namespaces that files import and take nothing from: Mapping.xaml.cs (General), Onyx/OnyxClass.cs (Scheduler, CmdClient).
namespace RALMEFEN.General
{
}

namespace RALMEFEN.Scheduler
{
}

namespace RALMEFEN.CmdClient
{
}
