// Stand-in for the host's drag-drop handler library class RT_DragDrop2.DragDropOfflineVaultComponent: its placement is the host's, so it handles no event.
namespace RT_DragDrop2
{
    public class DragDropOfflineVaultComponent : DragDropTargetBase
    {
        public DragDropOfflineVaultComponent(SCHInterfaces.ISchDocument schDocument, SCHInterfaces.ISCHPainter painter)
            : base(schDocument, painter)
        {
        }
    }
}
