// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.AddPartChoiceDialogModel.
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class AddPartChoiceDialogModel
    {
        public bool IsSuccess { get; set; }
        public ManufacturerPart SelectedPart { get; set; }
    }
}
