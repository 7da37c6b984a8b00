// Stand-in for the host's interop interface RT_SupplyChain.ISupplierPartsCollection.
namespace RT_SupplyChain
{
    public interface ISupplierPartsCollection
    {
        int GetCount();
        ISupplierPart GetSupplierPart(int index);
    }
}
