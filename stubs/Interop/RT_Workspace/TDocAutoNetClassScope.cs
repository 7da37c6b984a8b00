// Stand-in for the host's interop enum RT_Workspace.TDocAutoNetClassScope.
namespace RT_Workspace
{
    public enum TDocAutoNetClassScope
    {
        eDocNetClassScope_None,
        eDocNetClassScope_AllNets,
        eDocNetClassScope_LocalNetsOnly
    }
}
