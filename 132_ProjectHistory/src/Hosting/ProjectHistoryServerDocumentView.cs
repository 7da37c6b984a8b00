/*
 * An editor view that builds the WPF-hosting editor form for its owning document and exposes that
 * document and the form's browser view model through casts. It also reports "DragDropTarget" as a
 * supported service and leaves every other service name to the base class.
 */
using DXP;

namespace ProjectHistory.Hosting
{
    internal class ProjectHistoryServerDocumentView : ServerDocumentEditorView
    {
        public ProjectHistoryServerDocumentView(string argViewName, ProjectHistoryServerDocument argOwnerDocument, string argDocumentPath, string argCompareMode)
            : base(new ProjectHistoryServerEditorForm(argOwnerDocument, argDocumentPath, argCompareMode), argViewName, argOwnerDocument)
        {
        }

        public ProjectHistoryServerDocument Document => (ProjectHistoryServerDocument)OwnerDocument;

        public BrowserViewModel BrowserViewModel => ((ProjectHistoryServerEditorForm)Frm).BrowserViewModel;

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return argServiceName == "DragDropTarget" || base.SupportsServiceImpl(argServiceName);
        }
    }
}
