/*
 * Overrides the visibility of one component view-model property, combining the base rule with the
 * view model's own flag. It refreshes that visibility at start and whenever the flag changes.
 */
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Common
{
    /// <summary>
    /// The vault source section of a component (IsVisibleVaultSource) shows only while the
    /// selected components come from a vault item.
    /// </summary>
    public class ComponentVaultBehavior : BaseBehavior
    {
        private const string IsVisibleVaultSourcePropertyName = "IsVisibleVaultSource";

        public ComponentVaultBehavior(BaseViewModel viewModel)
            : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            var isVisible = base.GetPropertyVisible(propertyName);
            if (propertyName == IsVisibleVaultSourcePropertyName)
            {
                // The view model must implement IComponentVaultItem and report true. Any other
                // view model hides the section, and the base rule can still hide it as well.
                isVisible &= (ViewModel as IComponentVaultItem)?.IsVisibleVaultSource ?? false;
            }

            return isVisible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            if (propertyName == IsVisibleVaultSourcePropertyName)
            {
                // Only a change of the flag itself triggers a refresh, and other property names do
                // nothing here.
                UpdatePropertyVisible(IsVisibleVaultSourcePropertyName);
            }
        }

        public override void SetInitialState()
        {
            UpdatePropertyVisible(IsVisibleVaultSourcePropertyName);
        }
    }
}
