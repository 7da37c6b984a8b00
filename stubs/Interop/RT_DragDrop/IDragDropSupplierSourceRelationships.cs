// Stand-in for the host's interop interface RT_DragDrop.IDragDropSupplierSourceRelationships.
namespace RT_DragDrop
{
    public interface IDragDropSupplierSourceRelationships : IDragDropObject
    {
    }
}
