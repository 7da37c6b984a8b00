// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search.FacetedSearchRequest.
using System.Collections.Generic;

namespace Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search
{
    public class FacetedSearchRequest
    {
        public string SearchData { get; set; }
        public int Size { get; set; }
        public FacetsSearchMode FacetsSearchMode { get; set; }
        public List<string> Options { get; } = new List<string>();
    }
}
