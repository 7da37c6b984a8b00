// Stand-in for the host's interop interface RT_DragDrop.IDragDropSupplierParts.
namespace RT_DragDrop
{
    public interface IDragDropSupplierParts : IDragDropObject
    {
    }
}
