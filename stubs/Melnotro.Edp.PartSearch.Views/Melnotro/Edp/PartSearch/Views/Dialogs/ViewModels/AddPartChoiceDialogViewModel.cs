// Stand-in for the part search views' AddPartChoiceDialogViewModel.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels
{
    public class AddPartChoiceDialogViewModel
    {
        public AddPartChoiceDialogViewModel()
        {
        }

        public AddPartChoiceDialogViewModel(IDictionary<string, string> componentParameters, bool allowMultipleSelection, bool showPartChoices)
        {
            ComponentParameters = componentParameters;
        }

        public IDictionary<string, string> ComponentParameters { get; set; }
        public ManufacturerPart SelectedPart { get; set; }
        public List<ManufacturerPart> SelectedParts { get; } = new List<ManufacturerPart>();
    }
}
