// Stand-in for the part search views' PartSearchDialogViewModel: a part search whose chosen part is the result.
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels
{
    public class PartSearchDialogViewModel
    {
        public PartSearchDialogViewModel()
            : this(false, false, new SelectPartOptions())
        {
        }

        public PartSearchDialogViewModel(bool allowMultipleSelection, bool showPartChoices, SelectPartOptions options)
        {
            Options = options;
        }

        public SelectPartOptions Options { get; }
        public PartSearchViewModel PartSearchViewModel { get; } = new PartSearchViewModel();
        public ManufacturerPart SelectedPart { get; set; }
    }
}
