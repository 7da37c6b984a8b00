/*
 * Marked with HasCustomReadOnlyBehavior; its constructor only loads the companion XAML markup
 * through InitializeComponent, with no other logic.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    [HasCustomReadOnlyBehavior]
    public partial class PolygonPourActionsView
    {
        public PolygonPourActionsView()
        {
            InitializeComponent();
        }
    }
}
