// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.AddPartChoicesDialogModel.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class AddPartChoicesDialogModel
    {
        public bool IsSuccess { get; set; }
        public IReadOnlyList<ManufacturerPart> SelectedParts { get; set; }
    }
}
