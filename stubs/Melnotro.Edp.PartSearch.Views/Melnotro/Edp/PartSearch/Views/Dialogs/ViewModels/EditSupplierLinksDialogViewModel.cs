// Stand-in for the part search views' EditSupplierLinksDialogViewModel.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels
{
    public class EditSupplierLinksDialogViewModel
    {
        public EditSupplierLinksDialogViewModel(IEnumerable<ManufacturerPart> parts, string suggestedKeywords)
        {
            Editor = new SupplierLinksEditorViewModel(parts);
            SuggestedKeywords = suggestedKeywords;
        }

        public string Caption { get; set; }
        public string SuggestedKeywords { get; }
        public SupplierLinksEditorViewModel Editor { get; }
    }
}
