// Stand-in for the host's drag-drop handler library class RT_DragDrop2.DragDropTargetBase, the base of the schematic's drop handlers.
using System.Collections.Generic;
using Basic;
using RT_ClientServerInterface;
using RT_DragDrop;
using RT_PerformanceAnalytics;
using rt_basic;
using SCHInterfaces;

namespace RT_DragDrop2
{
    /// <summary>
    /// Hands the enter, leave and drop events to the handler's hooks. The host's part of a drag (creating the dragged
    /// component from placement parameters, painting it, timing the placement) is not here: no component is dragged.
    /// </summary>
    public abstract class DragDropTargetBase : System.IDisposable
    {
        protected DragDropTargetBase(ISchDocument schDocument, ISCHPainter painter)
        {
            SchDocument = schDocument;
        }

        protected ISchDocument SchDocument { get; }

        protected DragVaultComponentMode DragMode { get; set; }

        protected TPlacementSource PlacementSource { get; set; }

        protected IObjectGraphicalEditor ObjectEditor => SchDocument.ServerDocument().GetFirstGraphicalView().ObjectEditor();

        public void HandleDragEnter(IDragDropObject dragDropObject)
        {
            HandleEnter(dragDropObject, SchDocument?.ServerDocument()?.GetFirstGraphicalView());
        }

        public void HandleDragOver(IDragDropObject dragDropObject)
        {
        }

        public void HandleDragLeave(IDragDropObject dragDropObject)
        {
            HandleLeave(dragDropObject);
        }

        public void HandleDragDrop(IDragDropObject dragDropObject)
        {
            HandleDrop(dragDropObject);
        }

        public bool HandleKeyPress(IDragDropObject dragDropObject, int key, TShiftState shift)
        {
            return false;
        }

        public void HandleDragPaint(IDragDropObject dragDropObject, TMsg msg)
        {
        }

        public void Dispose()
        {
        }

        protected virtual bool GetBoundingRectangle(IDragDropObject dragDropObject, out TCoordRect br)
        {
            br = default(TCoordRect);
            return false;
        }

        protected virtual bool GetSymbolLoaded(IDragDropObject dragDropObject) => false;

        protected virtual void SetSymbolLoaded(IDragDropObject dragDropObject, bool loaded)
        {
        }

        protected virtual bool GetSymbolDrawn(IDragDropObject dragDropObject) => false;

        protected virtual void SetSymbolDrawn(IDragDropObject dragDropObject, bool drawn)
        {
        }

        protected virtual bool HandleEnter(IDragDropObject dragDropObject, IServerDocumentView serverDocumentView) => false;

        protected virtual void HandleLeave(IDragDropObject dragDropObject)
        {
        }

        protected virtual void HandleDrop(IDragDropObject dragDropObject)
        {
        }

        /// <summary>The component being dragged; none, as the host creates it.</summary>
        protected ISchComponent GetGlobalSchComponent() => null;

        protected bool BeginDragIntegratedComponent(string parameters, Dictionary<string, string> parameterDictionary, IDragDropObject dragDropObject) => false;

        protected void LookupStartTimeFromParams(Dictionary<string, string> parameters)
        {
        }

        protected void ExportToScreenInvert(ISchComponent component)
        {
        }

        protected void PreProcess()
        {
        }

        protected void PostProcess()
        {
        }

        protected void DragLeavePostProcess()
        {
        }
    }
}
