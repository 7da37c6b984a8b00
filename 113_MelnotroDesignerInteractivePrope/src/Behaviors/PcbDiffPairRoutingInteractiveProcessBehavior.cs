/*
 * Hides the MiterSize and ShowLengthGauge properties of differential-pair routing while the view
 * model's IsQuickRouting value is true; all other properties stay visible. A change to
 * IsQuickRouting, and the initial setup, refresh the visibility of those two properties.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.Views;

    public class PcbDiffPairRoutingInteractiveProcessBehavior : BaseBehavior<PcbDiffPairRoutingInteractiveProcessViewModel>
    {
        public PcbDiffPairRoutingInteractiveProcessBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case "MiterSize":
                case "ShowLengthGauge":
                    // IsQuickRouting must hold a bool, because the cast throws on null or on
                    // another type. The expression is simply the negation of that value.
                    return (bool)this.ViewModel.GetPropertyByName("IsQuickRouting").Value == true ? false : true;
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case "IsQuickRouting":
                    this.UpdatePropertyVisible("MiterSize");
                    this.UpdatePropertyVisible("ShowLengthGauge");
                    break;
            }
        }

        public override void SetInitialState()
        {
            this.UpdateDependentProperties("IsQuickRouting");
        }
    }
}
