// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search.FacetsSearchMode.
namespace Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search
{
    public enum FacetsSearchMode
    {
        AllZeroes
    }
}
