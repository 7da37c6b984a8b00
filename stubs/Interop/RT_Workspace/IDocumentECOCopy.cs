// Stand-in for the host's interop interface RT_Workspace.IDocumentECOCopy: marks a copy of the compiled model made for an ECO comparison.
namespace RT_Workspace
{
    public interface IDocumentECOCopy
    {
    }
}
