// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.EditManufacturerLinksDialogModel.
using System.Collections.Generic;
using Melnotro.Edp.PartSearch.Interfaces.Models;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class EditManufacturerLinksDialogModel
    {
        public bool IsSuccess { get; set; }
        public List<PartChoiceModel> ManufacturerLinks { get; set; }
    }
}
