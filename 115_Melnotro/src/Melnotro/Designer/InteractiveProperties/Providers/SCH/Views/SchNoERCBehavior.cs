/*
 * Controls the No ERC property panel. SuppressAll is editable only while the item is active, and
 * the violation list shows only while not everything is suppressed. The list's group is resized to
 * match: ViewModelPropertyChanged restyles it whenever IsViolationListVisible changes.
 * SetInitialState refreshes both rules and the group style once.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchNoERCBehavior : SchBaseBehavior
    {
        /// <summary>
        /// Minimum height of the group while the list is shown. When hidden, the minimum drops to
        /// 40 and the group cannot be resized.
        /// </summary>
        private const int ViolationListMinHeight = 138;
        private const string ViolationListGroupName = "SuppressedViolations";
        
        /// <summary>
        /// Filled on the first successful lookup; a null result is not kept, so the lookup repeats
        /// until the group exists.
        /// </summary>
        private GroupDefinition violationListGroup;

        public SchNoERCBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            if (propertyName == "SuppressAll")
            {
                var isActiveProperty = ViewModel.GetPropertyByName("IsActive");
                
                if (isActiveProperty is not null)
                {
                    // Without an IsActive property, SuppressAll stays enabled; otherwise it
                    // follows that flag.
                    return (bool)isActiveProperty.Value;
                }
            }

            return true;
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            if (propertyName == "IsViolationListVisible")
            {
                var suppressAll = ViewModel.GetPropertyByName("SuppressAll");
                
                if (suppressAll is not null)
                {
                    // Hides the list while SuppressAll is on; with no SuppressAll property the
                    // list stays visible.
                    return !(bool)suppressAll.Value;
                }
            }
            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsActive":
                    UpdatePropertyEnabled("SuppressAll");
                    break;
                case "SuppressAll":
                    UpdatePropertyVisible("IsViolationListVisible");
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties("IsActive");
            UpdateDependentProperties("SuppressAll");
            UpdateViolationListGroupStyle();
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            if (propertyName == "IsViolationListVisible")
            {
                UpdateViolationListGroupStyle();
            }
        }

        private bool IsViolationListVisible => GetPropertyValue<bool>("IsViolationListVisible");

        /// <summary>
        /// The lookup is deferred until first use and returns null for a null ViewModel.
        /// </summary>
        private GroupDefinition ViolationListGroup => violationListGroup ??= ViewModel?.GetGroupByName(ViolationListGroupName);

        private void UpdateViolationListGroupStyle()
        {
            // Does nothing if the panel has no group with that name.
            if (ViolationListGroup is not null)
            {
                ViolationListGroup.IsResizable = IsViolationListVisible;
                ViolationListGroup.MinHeight = IsViolationListVisible ? ViolationListMinHeight : 40;
            }
        }
    }
}
