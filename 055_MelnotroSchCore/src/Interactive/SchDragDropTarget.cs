/*
 * Routes drag-and-drop events on a schematic document to a handler chosen by the kind of object
 * being dragged. Each drag enter disposes the previous handler and creates a new one that shares
 * the document and painter. Over, leave, key and paint events then go to that handler, and a drop
 * passes the event on and then disposes it. When no kind matches, all events are ignored and key
 * presses return false.
 */
using Melnotro.Sch.Core.Interactive;
using NLog;
using rt_basic;
using RT_DragDrop;
using RT_DragDrop2;
using RT_SupplierManager;
using RT_SupplyChain;

using Sch;

using SCHInterfaces;

namespace Melnotro.Sch.Core.Interactive
{
    public class SchDragDropTarget : IDragDropTarget
    {
        private readonly ISchDocument schDocument;
        private readonly ISCHPainter painter;
        /// <summary>
        /// Null before the first enter, after a drop, or when the dragged object's kind has no
        /// handler.
        /// </summary>
        private DragDropTargetBase dragDropTarget;

        public SchDragDropTarget(ISchDocument schDocument, ISCHPainter painter)
        {
            this.schDocument = schDocument;
            this.painter = painter;
        }

        public void HandleDragOver(IDragDropObject argDragDropInfo)
        {
            dragDropTarget?.HandleDragOver(argDragDropInfo);
        }

        public void HandleDragDrop(IDragDropObject argDragDropInfo)
        {
            dragDropTarget?.HandleDragDrop(argDragDropInfo);
            dragDropTarget?.Dispose();
            dragDropTarget = null;
        }

        public void HandleDragEnter(IDragDropObject argDragDropInfo)
        {
            dragDropTarget?.Dispose();
            dragDropTarget = null;

            // Cases are tested in order, so an object that implements several of these interfaces
            // gets the handler of the first one that matches.
            switch (argDragDropInfo)
            {
                case IDragDropLibraryComponent lib:
                    dragDropTarget = new DragDropLibraryComponent(schDocument, painter);
                    break;
                case IDragDropVaultComponent vlt:
                    dragDropTarget = new DragDropVaultComponent(schDocument, painter);
                    break;
                case IDragDropOfflineVaultComponent olvlt:
                    dragDropTarget = new DragDropOfflineVaultComponent(schDocument, painter);
                    break;
                case IDragDropDeviceSheet devSheet:
                    dragDropTarget = new DragDropDeviceSheet(schDocument, painter);
                    break;
                case IDragDropGenericComponentObject genericComponent:
                    dragDropTarget = new DragDropGenericComponent(schDocument, painter);
                    break;
                // A server model gets a handler only when its kind string is "SimModel"; any other
                // model gets none.
                case IDragDropServerModel serverModel when serverModel.GetModelKind() == "SimModel":
                    dragDropTarget = new DragDropSimModel(schDocument, painter);
                    break;
                // These four kinds of dragged object share one generic handler.
                case IDragDropSupplierSourceRelationships _:
                case IDragDropSupplierParts _:
                case IDragDropDataSheets _:
                case IDragDropParameters _:
                  dragDropTarget = new DragDropOtherObjects(schDocument, painter);
                  break;
            }
            dragDropTarget?.HandleDragEnter(argDragDropInfo);
        }

        /// <summary>
        /// Leave does not dispose the handler; it stays until the next enter or drop.
        /// </summary>
        public void HandleDragLeave(IDragDropObject argDragDropInfo)
        {
            dragDropTarget?.HandleDragLeave(argDragDropInfo);
        }

        public bool HandleKeyPress(IDragDropObject argDragDropInfo, int argKey, TShiftState argShift)
        {
            return dragDropTarget?.HandleKeyPress(argDragDropInfo, argKey, argShift) ?? false;
        }

        public void HandleDragPaint(IDragDropObject argDragDropInfo, TMsg argMsg)
        {
            dragDropTarget?.HandleDragPaint(argDragDropInfo, argMsg);
        }
    }
}
