// Stand-in for the host's drag-drop handler library class RT_DragDrop2.DragDropOtherObjects: its placement is the host's, so it handles no event.
namespace RT_DragDrop2
{
    public class DragDropOtherObjects : DragDropTargetBase
    {
        public DragDropOtherObjects(SCHInterfaces.ISchDocument schDocument, SCHInterfaces.ISCHPainter painter)
            : base(schDocument, painter)
        {
        }
    }
}
