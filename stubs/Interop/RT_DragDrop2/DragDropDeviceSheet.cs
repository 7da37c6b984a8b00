// Stand-in for the host's drag-drop handler library class RT_DragDrop2.DragDropDeviceSheet: its placement is the host's, so it handles no event.
namespace RT_DragDrop2
{
    public class DragDropDeviceSheet : DragDropTargetBase
    {
        public DragDropDeviceSheet(SCHInterfaces.ISchDocument schDocument, SCHInterfaces.ISCHPainter painter)
            : base(schDocument, painter)
        {
        }
    }
}
