// Stand-in for the host's interop enum RT_Workspace.TUdmClient.
namespace RT_Workspace
{
    public enum TUdmClient
    {
    }
}
