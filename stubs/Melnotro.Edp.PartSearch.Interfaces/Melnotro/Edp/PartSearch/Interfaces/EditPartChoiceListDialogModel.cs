// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.EditPartChoiceListDialogModel.
using System.Collections.Generic;
using Melnotro.Edp.PartSearch.Interfaces.Models;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class EditPartChoiceListDialogModel
    {
        public bool IsSuccess { get; set; }
        public List<PartChoiceModel> PartChoices { get; set; }
    }
}
