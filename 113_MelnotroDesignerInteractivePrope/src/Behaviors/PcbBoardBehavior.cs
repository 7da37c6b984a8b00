/*
 * Shows the board's SketchesGridManager property only when its value is non-null, and leaves every
 * other property to the base behavior. Both the initial setup and each dependent-property update
 * re-check it, after the base has run its own step.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.Views;

    public class PcbBoardBehavior : BaseBehavior
    {
        public PcbBoardBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                case "SketchesGridManager":
                    return this.ViewModel.GetPropertyByName("SketchesGridManager")?.Value is not null;
            }

            return base.GetPropertyVisible(propertyName);
        }

        public override void SetInitialState()
        {
            base.SetInitialState();
            this.UpdatePropertyVisible("SketchesGridManager");
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            base.UpdateDependentProperties(propertyName);
            // Refreshed for every property name, not only for SketchesGridManager.
            this.UpdatePropertyVisible("SketchesGridManager");
        }
    }
}
