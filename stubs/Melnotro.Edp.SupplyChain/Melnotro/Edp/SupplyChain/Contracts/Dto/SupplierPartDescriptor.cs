// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.Dto.SupplierPartDescriptor: a supplier and its part number.
namespace Melnotro.Edp.SupplyChain.Contracts.Dto
{
    public class SupplierPartDescriptor
    {
        public SupplierPartDescriptor(string supplierName, string supplierPartNumber)
        {
            SupplierName = supplierName;
            SupplierPartNumber = supplierPartNumber;
        }

        public string SupplierName { get; }
        public string SupplierPartNumber { get; }
    }
}
