// Stand-in for the host's interop interface RT_DragDrop.IDragDropLibraryComponent.
namespace RT_DragDrop
{
    public interface IDragDropLibraryComponent : IDragDropObject
    {
    }
}
