/*
 * Decides which net-information properties of a PCB net primitive are shown. GetPropertyVisible
 * maps each of five handled names to a rule. IsNetInformationShown is hidden for primitive
 * defaults, and the diff pair, net class and signal names each follow their own availability flag
 * through IsNetInformationPropertyAvailable. IsBaseNetInfoAvailable shows if any one of three
 * flags allows it, and every other name falls back to the base class. UpdateDependentProperties
 * and SetInitialState request visibility refreshes for these same five names.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbNetPrimitiveBehavior : BaseBehavior
    {
        public PcbNetPrimitiveBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Static, so the same rule can be applied to any view model. A missing flag gives false, a
        /// flag with no defined value gives true, and a defined flag gives its bool value. For
        /// example, an undefined IsSignalNameAvailable still shows SignalName.
        /// </summary>
        public static bool IsNetInformationPropertyAvailable(BaseViewModel viewModel, string propertyName)
        {
            IViewModelProperty property = viewModel.GetPropertyByName(propertyName);
            if (property != null)
            {
                if (!viewModel.GetPropertyValueDefined(property))
                    return true;
                else
                    return (bool)property.Value;
            }
            return false;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case NetPrimitivePropertyNames.IsNetInformationShown:
                    // Looked up by literal name. When it is missing or false, the case breaks and
                    // the base class decides.
                    IViewModelProperty property = ViewModel.GetPropertyByName("IsPrimitiveDefaults");
                    if (property != null && (bool)property.Value)
                        return false;
                    break;
                case NetPrimitivePropertyNames.DiffPairName:
                    return IsNetInformationPropertyAvailable(ViewModel, NetPrimitivePropertyNames.IsDiffPairNameAvailable);
                case NetPrimitivePropertyNames.NetClassName:
                    return IsNetInformationPropertyAvailable(ViewModel, NetPrimitivePropertyNames.IsNetClassNameAvailable);
                case NetPrimitivePropertyNames.SignalName:
                    return IsNetInformationPropertyAvailable(ViewModel, NetPrimitivePropertyNames.IsSignalNameAvailable);
                case NetPrimitivePropertyNames.IsBaseNetInfoAvailable:
                    // Short-circuits on the first available flag. For example, a missing signal
                    // flag (false) followed by an undefined diff pair flag (true) already makes it
                    // visible. The net class flag plays no part in this rule.
                    return IsNetInformationPropertyAvailable(ViewModel, NetPrimitivePropertyNames.IsSignalNameAvailable) ||
                           IsNetInformationPropertyAvailable(ViewModel, NetPrimitivePropertyNames.IsDiffPairNameAvailable) ||
                           IsNetInformationPropertyAvailable(ViewModel, NetPrimitivePropertyNames.IsNetNameAvailable);
            }

            return base.GetPropertyVisible(propertyName);
        }

        /// <summary>
        /// Update the visibility of the net information properties
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            // Each handled name refreshes only its own visibility. Names not listed, including the
            // availability flags themselves, trigger nothing here.
            switch(propertyName)
            {
                case NetPrimitivePropertyNames.IsNetInformationShown:
                    UpdatePropertyVisible(NetPrimitivePropertyNames.IsNetInformationShown);
                    break;
                case NetPrimitivePropertyNames.DiffPairName:
                    UpdatePropertyVisible(NetPrimitivePropertyNames.DiffPairName);
                   break;
                case NetPrimitivePropertyNames.NetClassName:
                    UpdatePropertyVisible(NetPrimitivePropertyNames.NetClassName);
                    break;
                case NetPrimitivePropertyNames.SignalName:
                    UpdatePropertyVisible(NetPrimitivePropertyNames.SignalName);
                    break;
                case NetPrimitivePropertyNames.IsBaseNetInfoAvailable:
                    UpdatePropertyVisible(NetPrimitivePropertyNames.IsBaseNetInfoAvailable);
                    break;
            }
        }

        public override void SetInitialState() 
        {
            UpdatePropertyVisible(NetPrimitivePropertyNames.IsNetInformationShown);
            UpdatePropertyVisible(NetPrimitivePropertyNames.NetClassName);
            UpdatePropertyVisible(NetPrimitivePropertyNames.DiffPairName);
            UpdatePropertyVisible(NetPrimitivePropertyNames.SignalName);
            UpdatePropertyVisible(NetPrimitivePropertyNames.IsBaseNetInfoAvailable);
        }
    }
}
