/*
 * Controls row visibility for the differential-pair length-tuning process. The source-diff-pairs
 * row shows only in pair mode. The pair name and pair class rows defer to the net-information
 * check shared with PcbNetPrimitiveBehavior, which is passed this view model and an availability
 * flag name. Changes to TargetLengthMode, DiffPairName or DiffPairClassName request refreshes, and
 * SetInitialState triggers the same refreshes once.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbDiffPairLengthTuningInteractiveProcessBehavior : BaseBehavior
    {
        public PcbDiffPairLengthTuningInteractiveProcessBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                // With a null mode, from a view model of another type, the comparison with
                // ePairMode is false and the row hides.
                case "IsVisibleSourceDiffPairs":                         
                    {
                        TTargetLengthMode? targetLengthMode = GetTargetLengthMode();
                        return targetLengthMode == TTargetLengthMode.ePairMode;
                    }
                case "DiffPairName":
                    {
                        return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(ViewModel, "IsDiffPairNameAvailable");
                    }
                case "DiffPairClassName":
                    {
                        return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(ViewModel, "IsDiffPairClassAvailable");
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Reads TargetLengthMode only when the view model is the diff-pair tuning type; otherwise
        /// it returns null.
        /// </summary>
        private TTargetLengthMode? GetTargetLengthMode()
        {
            TTargetLengthMode? retMode = null;
            if (ViewModel is PcbDiffPairLengthTuningInteractiveProcessViewModel)
            {
                IViewModelProperty propMode = this.ViewModel.GetPropertyByName("TargetLengthMode");
                // Expects the property to exist and to hold a TTargetLengthMode value, since the
                // value is unboxed without checks.
                retMode = (TTargetLengthMode)propMode.Value;
            }

            return retMode;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // Of the four rows refreshed here, only IsVisibleSourceDiffPairs has a rule in
                // GetPropertyVisible; the other three take the default and show.
                case "TargetLengthMode":                    
                    UpdatePropertyVisible("IsVisibleRecentLengths");
                    UpdatePropertyVisible("IsVisibleRules");
                    UpdatePropertyVisible("IsVisibleSourceDiffPairs");
                    UpdatePropertyVisible("IsVisibleRecentDelays");
                    return;
                case "DiffPairName":
                    UpdatePropertyVisible("DiffPairName");
                    return;
                case "DiffPairClassName":
                    UpdatePropertyVisible("DiffPairClassName");
                    return;
            }
        }

        public override void SetInitialState()
        {
            // The mode handler sets up the mode-driven rows. The two name rows are refreshed
            // directly because their handlers only react to their own changes.
            UpdateDependentProperties("TargetLengthMode");
            UpdatePropertyVisible("DiffPairName");
            UpdatePropertyVisible("DiffPairClassName");
        }
    }
}
