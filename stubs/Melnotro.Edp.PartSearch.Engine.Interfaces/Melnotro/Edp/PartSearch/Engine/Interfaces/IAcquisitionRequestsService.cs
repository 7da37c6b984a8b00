// Stand-in for the part search engine contract Melnotro.Edp.PartSearch.Engine.Interfaces.IAcquisitionRequestsService: parts handed to the component editor by request id.
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Engine.Interfaces
{
    public interface IAcquisitionRequestsService
    {
        string NewRequest(ManufacturerPart part);
        ManufacturerPart GetAndRemoveRequestData(string requestId);
    }
}
