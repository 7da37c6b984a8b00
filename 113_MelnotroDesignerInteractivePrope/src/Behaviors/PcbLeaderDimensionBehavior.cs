/*
 * Adjusts the leader dimension's property view from its ArrowStyle and Shape values. ArrowSize is
 * shown only for the arrow style, DotSize only for the dot style, and Size is disabled when the
 * shape is eNoShape. A change to Shape or ArrowStyle refreshes the properties that depend on it,
 * and SetInitialState refreshes all of them once.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors
{
    using Melnotro.Designer.InteractiveProperties.DataModel;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
    using Melnotro.Designer.InteractiveProperties.Views;

    public class PcbLeaderDimensionBehavior : BaseBehavior
    {
        public PcbLeaderDimensionBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            switch (propertyName)
            {
                // The when clauses apply these rules only when the view model is a
                // PcbLeaderDimensionViewModel; otherwise these names fall through to visible.
                // ArrowStyle must hold a PcbLeaderDimensionArrowStyle value, or the cast throws.
                // For example, ArrowStyle Dot shows DotSize and hides ArrowSize.
                case "ArrowSize" when this.ViewModel is PcbLeaderDimensionViewModel: 
                    return (PcbLeaderDimensionArrowStyle)this.ViewModel.GetPropertyByName("ArrowStyle").Value == PcbLeaderDimensionArrowStyle.Arrow;

                case "DotSize" when this.ViewModel is PcbLeaderDimensionViewModel:
                    return (PcbLeaderDimensionArrowStyle)this.ViewModel.GetPropertyByName("ArrowStyle").Value == PcbLeaderDimensionArrowStyle.Dot;
            }

            return true;
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                // The type test comes first in the &&, so the Shape cast is evaluated only for a
                // leader dimension view model. Any shape other than eNoShape leaves Size enabled.
                case "Size" when this.ViewModel is PcbLeaderDimensionViewModel && (RT_PCB.TShape)this.ViewModel.GetPropertyByName("Shape").Value == RT_PCB.TShape.eNoShape:
                    return false;
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbLeaderDimensionViewModel.Shape):
                    this.UpdatePropertyEnabled(nameof(PcbLeaderDimensionViewModel.Size));
                    break;

                case nameof(PcbLeaderDimensionViewModel.ArrowStyle):
                    this.UpdatePropertyVisible(nameof(PcbLeaderDimensionViewModel.DotSize));
                    this.UpdatePropertyVisible(nameof(PcbLeaderDimensionViewModel.ArrowSize));
                    break;
            }
        }

        /// <summary>
        /// Shape and ArrowStyle have no cases in the rules above, so their refreshes report enabled
        /// and visible.
        /// </summary>
        public override void SetInitialState()
        {
            this.UpdatePropertyEnabled(nameof(PcbLeaderDimensionViewModel.Size));
            this.UpdatePropertyEnabled(nameof(PcbLeaderDimensionViewModel.Shape));
            this.UpdatePropertyVisible(nameof(PcbLeaderDimensionViewModel.DotSize));
            this.UpdatePropertyVisible(nameof(PcbLeaderDimensionViewModel.ArrowSize));
            this.UpdatePropertyVisible(nameof(PcbLeaderDimensionViewModel.ArrowStyle));
        }
    }
}
