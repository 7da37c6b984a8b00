// Stand-in for the host's interop interface RT_SupplyChain.ISupplierPart.
namespace RT_SupplyChain
{
    public interface ISupplierPart
    {
        string GetSupplierName();
        string GetSupplierPartNumber();
    }
}
