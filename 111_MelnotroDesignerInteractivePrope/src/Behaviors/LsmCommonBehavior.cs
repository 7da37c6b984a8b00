/*
 * Applies visibility and enabled rules to the layer stack properties shared by every stack kind,
 * reading mode flags on the base layer stack view model. GetPropertyVisible ties the stack-level
 * fields to rigid-flex mode and stack selection, and hides StackSymmetry in printed, rigid-flex 2
 * and single-layer modes. GetPropertyEnabled ties the two roughness model fields to
 * IsRoughnessFactorAvailable. UpdateDependentProperties maps each changed flag to the fields those
 * rules read, and SetInitialState runs that mapping once.
 */
using Melnotro.Designer.InteractiveProperties.Views;
namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors
{
    public class LsmCommonBehavior : BaseBehavior<BaseLayerStackViewModel>
    {
        public LsmCommonBehavior(BaseViewModel viewModel) : base(viewModel)
        {

        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case "IsFlex":
                case "StackName":
                case "IsLayerStackSelected":
                    // In rigid-flex mode these three fields show only while a layer stack is
                    // selected.
                    if (ViewModel.IsRigidFlex)
                    {
                        return ViewModel.IsLayerStackSelected;
                    }
                    break;
                case "StackSymmetry":
                    // Printed or rigid-flex 2 mode hides symmetry whatever the single-layer flag
                    // says. For example, IsPrinted false, IsRigidFlex2 false and IsSingleLayerMode
                    // true also hide it.
                    if (ViewModel.IsPrinted || ViewModel.IsRigidFlex2)
                    {
                        return false;
                    }
                    return !ViewModel.IsSingleLayerMode;
                default:
                    return true;
            }
            // Reached only from the rigid-flex case when IsRigidFlex is false, so outside
            // rigid-flex mode those three fields are hidden.
            return false;
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            // Only the two roughness model fields depend on a flag; every other name is enabled,
            // and the base rule is not consulted.
            if (propertyName == "RoughnessFactorModelRF" || propertyName == "RoughnessFactorModelSR")
            {
                return ViewModel.IsRoughnessFactorAvailable;
            }
            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                // IsPrinted, IsRigidFlex2 and IsSingleLayerMode all feed the StackSymmetry rule,
                // and each of them refreshes only that field.
                case "IsPrinted":
                    UpdatePropertyVisible("StackSymmetry");
                    break;
                case "IsRigidFlex":
                    // IsRigidFlex and IsLayerStackSelected both feed the same three-field rule, so
                    // their cases refresh the same set.
                    UpdatePropertyVisible("StackName");
                    UpdatePropertyVisible("IsFlex");
                    UpdatePropertyVisible("IsLayerStackSelected");
                    break;
                case "IsRigidFlex2":
                    UpdatePropertyVisible("StackSymmetry");
                    break;
                case "IsLayerStackSelected":
                    UpdatePropertyVisible("StackName");
                    UpdatePropertyVisible("IsFlex");
                    UpdatePropertyVisible("IsLayerStackSelected");
                    break;
                case "IsSingleLayerMode":
                    UpdatePropertyVisible("StackSymmetry");
                    break;
                case "IsRoughnessFactorAvailable":
                    // Both roughness model fields share one rule, so both are refreshed together.
                    UpdatePropertyEnabled("RoughnessFactorModelRF");
                    UpdatePropertyEnabled("RoughnessFactorModelSR");
                break;
            }
        }

        /// <summary>
        /// Refreshes the visibility of the input flags themselves, then the fields that depend on
        /// them. IsRigidFlex2 is read by the StackSymmetry rule and is refreshed through
        /// UpdateDependentProperties when it changes.
        /// </summary>
        public override void SetInitialState()
        {
            UpdatePropertyVisible(nameof(BaseLayerStackViewModel.IsPrinted));
            UpdatePropertyVisible(nameof(BaseLayerStackViewModel.IsRigidFlex));
            UpdatePropertyVisible(nameof(BaseLayerStackViewModel.IsLayerStackSelected));

            UpdateDependentProperties(nameof(BaseLayerStackViewModel.IsPrinted));
            UpdateDependentProperties(nameof(BaseLayerStackViewModel.IsRigidFlex));
            UpdateDependentProperties(nameof(BaseLayerStackViewModel.IsLayerStackSelected));

            UpdatePropertyVisible(nameof(BaseLayerStackViewModel.IsRoughnessFactorAvailable));
            UpdateDependentProperties(nameof(BaseLayerStackViewModel.IsRoughnessFactorAvailable));

            UpdateDependentProperties(nameof(BaseLayerStackViewModel.IsSingleLayerMode));
        }
    }
}
