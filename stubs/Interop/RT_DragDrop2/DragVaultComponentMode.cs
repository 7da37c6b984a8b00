// Stand-in for the host's drag-drop handler library enum RT_DragDrop2.DragVaultComponentMode.
namespace RT_DragDrop2
{
    public enum DragVaultComponentMode
    {
        IntegratedComponent
    }
}
