// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.Dto.SupplierLink: a supplier's order number for a part.
namespace Melnotro.Edp.SupplyChain.Contracts.Dto
{
    public class SupplierLink
    {
        public string SupplierName { get; set; }
        public string SupplierPartNumber { get; set; }
    }
}
