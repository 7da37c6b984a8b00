// Stand-in for the host's interop enum RT_ClientServerInterface.DC_LOCAL_WINDOWKIND.
namespace RT_ClientServerInterface
{
    public enum DC_LOCAL_WINDOWKIND
    {
        DC_WEMON
    }
}
