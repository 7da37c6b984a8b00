// Stand-in for the host's interop interface RT_DragDrop.IDragDropDeviceSheet.
namespace RT_DragDrop
{
    public interface IDragDropDeviceSheet : IDragDropObject
    {
    }
}
