// Stand-in for the part search views' AddSupplierLinkDialogViewModel: the parts chosen in the dialog.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels
{
    public class AddSupplierLinkDialogViewModel
    {
        public AddSupplierLinkDialogViewModel(string suggestedKeywords)
        {
            SuggestedKeywords = suggestedKeywords;
        }

        public string SuggestedKeywords { get; }
        public List<ManufacturerPart> SelectedParts { get; } = new List<ManufacturerPart>();
    }
}
