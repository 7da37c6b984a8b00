// Stand-in for the host's interop interface RT_DragDrop.IDragDropParameters.
namespace RT_DragDrop
{
    public interface IDragDropParameters : IDragDropObject
    {
    }
}
