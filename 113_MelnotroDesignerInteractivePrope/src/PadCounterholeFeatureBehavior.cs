/*
 * Decides whether the pad's top and bottom counter-hole rows are visible, working from their names
 * and the view model's values, and keeps the view model's Different… flags in step. A name is
 * split into a side and a suffix. GetPropertyVisible answers for a single name, while UpdateSide
 * recomputes a side's flag and asks for its four rows to be evaluated again. SetInitialState runs
 * UpdateSide for both sides, and UpdateDependentProperties repeats it only for a side whose
 * feature has just changed.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The counter-hole rows of a pad: both sides show only where the pad can have counter holes
    /// (IsCounterHoles); a side's size shows once it has a feature, its depth for a counterbore and
    /// its angle for a countersink. A side whose feature differs across the selection shows only
    /// the feature, and the view model's Different…CounterHoleFeature tells it.
    /// </summary>
    public class PadCounterholeFeatureBehavior : BaseBehavior
    {
        private const string Top = "Top";
        private const string Bottom = "Bottom";

        public PadCounterholeFeatureBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Every property stays enabled; this behaviour only hides rows.
        /// </summary>
        public override bool GetPropertyEnabled(string propertyName) => true;

        public override bool GetPropertyVisible(string propertyName)
        {
            // Any name that starts with neither side's feature name is not a counter-hole row and
            // stays visible.
            string side = propertyName.StartsWith(Top + "CounterHoleFeature") ? Top
                : propertyName.StartsWith(Bottom + "CounterHoleFeature") ? Bottom : null;
            if (side == null)
            {
                return true;
            }

            // While the pad can't have counter holes, every row of both sides is hidden, the
            // feature rows included.
            if (!GetPropertyValue<bool>(nameof(PcbPadViewModel.IsCounterHoles)))
            {
                return false;
            }

            string featureName = side + "CounterHoleFeature";
            if (propertyName == featureName)
            {
                return true;
            }

            // An undefined value means the selected pads disagree, so size, depth and angle are
            // hidden and only the feature row stays.
            if (!IsPropertyValueDefined(featureName))
            {
                return false;
            }

            PadFeatureType feature = GetPropertyValue<PadFeatureType>(featureName);
            // The suffix picks the rule: for "TopCounterHoleFeatureDepth" it is "Depth", which is
            // visible only when the top feature is Counterbore.
            switch (propertyName.Substring(featureName.Length))
            {
                case "Size":
                    return feature != PadFeatureType.None;
                case "Depth":
                    return feature == PadFeatureType.Counterbore;
                case "Angle":
                    return feature == PadFeatureType.Countersink;
                default:
                    return true;
            }
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // A change to any other property, IsCounterHoles included, triggers no update from
            // here.
            if (propertyName == Top + "CounterHoleFeature" || propertyName == Bottom + "CounterHoleFeature")
            {
                UpdateSide(propertyName);
            }
        }

        public override void SetInitialState()
        {
            UpdateSide(Top + "CounterHoleFeature");
            UpdateSide(Bottom + "CounterHoleFeature");
        }

        private void UpdateSide(string featureName)
        {
            // Only a PcbPadViewModel gets the flag; the visibility updates run for any view model.
            if (ViewModel is PcbPadViewModel pad)
            {
                bool different = !IsPropertyValueDefined(featureName);
                if (featureName.StartsWith(Top))
                {
                    pad.DifferentTopCounterHoleFeature = different;
                }
                else
                {
                    pad.DifferentBottomCounterHoleFeature = different;
                }
            }

            // The feature row is re-evaluated together with its three dependent rows, since
            // IsCounterHoles governs all four.
            UpdatePropertyVisible(featureName);
            UpdatePropertyVisible(featureName + "Size");
            UpdatePropertyVisible(featureName + "Depth");
            UpdatePropertyVisible(featureName + "Angle");
        }
    }
}
