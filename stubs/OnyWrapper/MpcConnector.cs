// Stand-in for the Onyx wrapper's M-PC connector and show-player settings: types only, as OnyxClass takes them and never uses them.
namespace OnyWrapper
{
    public class MpcConnector
    {
    }

    public class ShowPlayerSettings
    {
    }
}
