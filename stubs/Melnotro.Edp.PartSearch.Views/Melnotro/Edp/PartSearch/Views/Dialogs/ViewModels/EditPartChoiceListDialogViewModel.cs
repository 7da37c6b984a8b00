// Stand-in for the part search views' EditPartChoiceListDialogViewModel: the part choices being edited.
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.PartSearch.Interfaces.Models;

namespace Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels
{
    public class EditPartChoiceListDialogViewModel
    {
        public enum Mode
        {
            OrderChoice,
            ManufacturerNumberLinks
        }

        private EditPartChoiceListDialogViewModel(IEnumerable<PartChoiceModel> partChoices, Mode mode, IDictionary<string, string> componentParameters)
        {
            PartChoices = partChoices.ToList();
            EditMode = mode;
            ComponentParameters = componentParameters;
        }

        public List<PartChoiceModel> PartChoices { get; }
        public Mode EditMode { get; }
        public IDictionary<string, string> ComponentParameters { get; }

        public static EditPartChoiceListDialogViewModel Create(IReadOnlyCollection<PartChoiceModel> partChoices, Mode mode, IDictionary<string, string> componentParameters) =>
            new EditPartChoiceListDialogViewModel(partChoices, mode, componentParameters);

        public List<PartChoiceModel> GetPartChoiceModels() => PartChoices.ToList();
    }
}
