// Stand-in for the host's interop interface RT_Workspace.IDocumentAnnotationOptions.
namespace RT_Workspace
{
    public interface IDocumentAnnotationOptions
    {
    }
}
