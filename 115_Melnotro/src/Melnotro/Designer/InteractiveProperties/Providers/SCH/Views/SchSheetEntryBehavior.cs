/*
 * Locks the Name, IOType, HarnessType and CrossRef rows of a sheet entry whenever
 * IsOnReuseSheetSymbol is true, leaving all other rows enabled, and applies that state to the four
 * rows once at setup.
 */
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchSheetEntryBehavior : SchBaseBehavior
    {
        public SchSheetEntryBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Any name outside the four passes the first clause; the four are enabled only when
            // the reuse flag is false.
            return (!(propertyName == nameof(SchSheetEntryViewModel.Name))
                    && !(propertyName == nameof(SchSheetEntryViewModel.IOType))
                    && !(propertyName == nameof(SchSheetEntryViewModel.HarnessType))
                    && !(propertyName == nameof(SchSheetEntryViewModel.CrossRef)))
                || !GetPropertyValue<bool>(nameof(SchSheetEntryViewModel.IsOnReuseSheetSymbol));

        }

        public override void SetInitialState()
        {
            UpdatePropertyEnabled(nameof(SchSheetEntryViewModel.Name));
            UpdatePropertyEnabled(nameof(SchSheetEntryViewModel.IOType));
            UpdatePropertyEnabled(nameof(SchSheetEntryViewModel.HarnessType));
            UpdatePropertyEnabled(nameof(SchSheetEntryViewModel.CrossRef));
        }
    }
}
