// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart: a manufacturer's part and its supplier links.
using System.Collections.Generic;

namespace Melnotro.Edp.SupplyChain.Contracts.Dto
{
    public class ManufacturerPart
    {
        public string Manufacturer { get; set; }
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public List<SupplierLink> SupplierLinks { get; set; } = new List<SupplierLink>();
    }
}
