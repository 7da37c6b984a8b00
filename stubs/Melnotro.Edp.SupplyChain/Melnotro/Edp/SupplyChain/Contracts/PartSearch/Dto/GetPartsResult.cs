// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.GetPartsResult.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto
{
    public class GetPartsResult
    {
        public List<ManufacturerPart> ManufacturerParts { get; set; } = new List<ManufacturerPart>();
    }
}
