/*
 * Links two fields to the view model's IsTuningStarted flag. Once tuning has started, the
 * IsTuningStarted field becomes visible and Mode is disabled. UpdateDependentProperties refreshes
 * both when the flag changes, and SetInitialState runs it once.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The typed base exposes ViewModel as PcbAccordionViewModel, so IsTuningStarted is read
    /// directly instead of through GetPropertyByName.
    /// </summary>
    public class PcbTuningStartBehavior : BaseBehavior<PcbAccordionViewModel>
    {
        public PcbTuningStartBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case "IsTuningStarted":
                    return ViewModel.IsTuningStarted;
            }

            return true;
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case "Mode":
                    return !ViewModel.IsTuningStarted;
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsTuningStarted":
                    UpdatePropertyVisible("IsTuningStarted");
                    UpdatePropertyEnabled("Mode");

                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties("IsTuningStarted");
        }
    }
}
