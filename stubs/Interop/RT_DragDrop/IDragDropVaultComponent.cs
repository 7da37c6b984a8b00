// Stand-in for the host's interop interface RT_DragDrop.IDragDropVaultComponent.
namespace RT_DragDrop
{
    public interface IDragDropVaultComponent : IDragDropObject
    {
    }
}
