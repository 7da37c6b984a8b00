// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search.FacetedSearchResult.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search
{
    public class FacetedSearchResult
    {
        public int TotalFound { get; set; }
        public List<ManufacturerPart> ManufacturerParts { get; set; } = new List<ManufacturerPart>();
    }
}
