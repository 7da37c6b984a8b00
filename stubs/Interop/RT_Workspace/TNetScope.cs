// Stand-in for the host's interop enum RT_Workspace.TNetScope.
namespace RT_Workspace
{
    public enum TNetScope
    {
        eNetScope_Local,
        eNetScope_Global
    }
}
