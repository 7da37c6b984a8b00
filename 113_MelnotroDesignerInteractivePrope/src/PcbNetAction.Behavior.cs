/*
 * Controls the visibility of a net action's IsExtraActionAvailable property from that property's
 * own value. It is hidden when its value is false and shown otherwise, including when the property
 * is missing. SetInitialState requests a visibility refresh of it, and so does each change of that
 * property.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbNetActionBehavior : BaseBehavior
    {
        public PcbNetActionBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            bool visible = true;

            if( propertyName == NetActionPropertyNames.IsExtraActionAvailable )
            {
                IViewModelProperty property = ViewModel.GetPropertyByName(propertyName);
                // The value is cast to bool, so the property must hold a bool. All other names
                // skip this check and keep the default of true.
                if(property != null && !(bool)property.Value )
                {
                    visible = false;
                }
            }

            return visible;
        }

        /// <summary>
        /// Update the visibility of properties that are dependent on isExtraActionAvailable
        /// </summary>
        public override void UpdateDependentProperties(string propertyName)
        {
            if(propertyName == NetActionPropertyNames.IsExtraActionAvailable)
                UpdatePropertyVisible(propertyName);
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(NetActionPropertyNames.IsExtraActionAvailable);
        }
    }
}
