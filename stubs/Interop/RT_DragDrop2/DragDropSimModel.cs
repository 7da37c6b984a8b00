// Stand-in for the host's drag-drop handler library class RT_DragDrop2.DragDropSimModel: its placement is the host's, so it handles no event.
namespace RT_DragDrop2
{
    public class DragDropSimModel : DragDropTargetBase
    {
        public DragDropSimModel(SCHInterfaces.ISchDocument schDocument, SCHInterfaces.ISCHPainter painter)
            : base(schDocument, painter)
        {
        }
    }
}
