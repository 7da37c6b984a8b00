// Stand-in for the host's interop interface RT_SupplyChain.IComponentSupplierPartsDictionary: supplier links by component.
namespace RT_SupplyChain
{
    public interface IComponentSupplierPartsDictionary
    {
        ISupplierPartsCollection GetSupplierParts(string componentUniqueId);
    }
}
