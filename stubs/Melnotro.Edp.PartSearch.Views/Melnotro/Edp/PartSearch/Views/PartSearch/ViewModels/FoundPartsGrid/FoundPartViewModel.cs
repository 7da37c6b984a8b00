// Stand-in for the part search views' FoundPartViewModel: a found part as a grid row.
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels.FoundPartsGrid
{
    public class FoundPartViewModel
    {
        public FoundPartViewModel(ManufacturerPart data)
        {
            Data = data;
        }

        public ManufacturerPart Data { get; }
    }
}
