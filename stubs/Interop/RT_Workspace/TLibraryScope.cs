// Stand-in for the host's interop enum RT_Workspace.TLibraryScope.
namespace RT_Workspace
{
    public enum TLibraryScope
    {
        eLibraryScope_CurrentDocument,
        eLibraryScope_AllDocumentsInLibrary
    }
}
