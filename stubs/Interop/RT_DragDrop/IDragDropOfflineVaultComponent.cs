// Stand-in for the host's interop interface RT_DragDrop.IDragDropOfflineVaultComponent.
namespace RT_DragDrop
{
    public interface IDragDropOfflineVaultComponent : IDragDropObject
    {
    }
}
