// Stand-in for the part search views' supplier links editor: the list of parts being edited.
using System.Collections.Generic;
using Melnotro.Edp.SupplyChain.Contracts.Dto;

namespace Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels
{
    public class SupplierLinksEditorViewModel
    {
        public SupplierLinksEditorViewModel(IEnumerable<ManufacturerPart> parts)
        {
            Parts = new List<ManufacturerPart>(parts ?? new ManufacturerPart[0]);
        }

        public List<ManufacturerPart> Parts { get; }

        public IEnumerable<ManufacturerPart> GetManufacturerParts() => Parts;
    }
}
