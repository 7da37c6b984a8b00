// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.Models.PartChoiceModel: one part choice of a component.
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Interfaces.Models
{
    public class PartChoiceModel
    {
        public ManufacturerPart Part { get; set; }
    }
}
