// Stand-in for the host's interop interface RT_DragDrop.IDragDropDataSheets.
namespace RT_DragDrop
{
    public interface IDragDropDataSheets : IDragDropObject
    {
    }
}
