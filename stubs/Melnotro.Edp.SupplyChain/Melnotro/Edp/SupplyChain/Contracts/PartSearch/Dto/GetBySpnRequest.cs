// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.GetBySpnRequest.
namespace Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto
{
    public class GetBySpnRequest
    {
        public GetBySpnRequest(string supplierName, string supplierPartNumber)
        {
            SupplierName = supplierName;
            SupplierPartNumber = supplierPartNumber;
        }

        public string SupplierName { get; }
        public string SupplierPartNumber { get; }
    }
}
