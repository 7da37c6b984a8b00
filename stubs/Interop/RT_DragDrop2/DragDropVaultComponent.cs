// Stand-in for the host's drag-drop handler library class RT_DragDrop2.DragDropVaultComponent: its placement is the host's, so it handles no event.
namespace RT_DragDrop2
{
    public class DragDropVaultComponent : DragDropTargetBase
    {
        public DragDropVaultComponent(SCHInterfaces.ISchDocument schDocument, SCHInterfaces.ISCHPainter painter)
            : base(schDocument, painter)
        {
        }
    }
}
