// Stand-in for the host SDK's EDP.IDocumentHelper: indexed members of a document as calls.
namespace EDP
{
    public static class IDocumentHelper
    {
        public static RT_Workspace.IComponent DM_Components(RT_Workspace.IDocument document, int index) => document.DM_Components(index);

        public static RT_Workspace.ITextFrame DM_TextFrames(RT_Workspace.IDocument document, int index) => document.DM_TextFrames(index);
    }
}
