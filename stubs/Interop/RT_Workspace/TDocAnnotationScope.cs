// Stand-in for the host's interop enum RT_Workspace.TDocAnnotationScope.
namespace RT_Workspace
{
    public enum TDocAnnotationScope
    {
        TDocAnnotationScope_AllDocuments
    }
}
