/*
 * A behavior for the design view model that, when its initial state is set, runs the base setup
 * first and then marks every entry in the view model's Columns as expanded.
 */
using Melnotro.Designer.InteractiveProperties.Providers.CM.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.CM.Views.Behaviors
{
    public class ExpandAllGroupsBehavior: BaseBehavior<DesignViewModel>
    {
        public ExpandAllGroupsBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override void SetInitialState()
        {
            base.SetInitialState();

            foreach (var ruleColumn in ViewModel.Columns)
            {
                ruleColumn.IsExpanded = true;
            }
        }
    }
}
