// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.PartSearchDialogModel: the outcome of a part dialog.
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class PartSearchDialogModel
    {
        public bool IsSuccess { get; set; }
        public ManufacturerPart SelectedPart { get; set; }
    }
}
