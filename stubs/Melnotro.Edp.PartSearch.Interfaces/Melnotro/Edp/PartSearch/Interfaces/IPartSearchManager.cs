// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.IPartSearchManager: the part search the other plug-ins call.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public interface IPartSearchManager
    {
        PartSearchDialogModel GetPartByAcquisitionRequest(string requestId);
        string PutAcquisitionRequest(Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart part);
        Task<FoundPartsIntro> GetPredictedPartSearchResultCountAsync(string searchString);
        Task<List<PartSearchDialogModel>> GetPartsWithOptionsAsync(SelectPartOptions options);
        SupplyChain.ISupplyChainWpfViewModel CreateSupplyChainWpfViewModel(SupplyChain.SupplyChainWpfViewModelType type);
    }
}
