// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.IPartManager: the part search service.
using System.Threading.Tasks;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search;

namespace Melnotro.Edp.SupplyChain.Contracts
{
    public interface IPartManager
    {
        GetPartsResult Get(GetBySpnRequest request);
        Task<FacetedSearchResult> SearchAsync(FacetedSearchRequest request);
    }
}
