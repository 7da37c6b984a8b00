// Stand-in for the host's interop interface RT_DragDrop.IDragDropServerModel.
namespace RT_DragDrop
{
    public interface IDragDropServerModel : IDragDropObject
    {
        string GetModelKind();
    }
}
