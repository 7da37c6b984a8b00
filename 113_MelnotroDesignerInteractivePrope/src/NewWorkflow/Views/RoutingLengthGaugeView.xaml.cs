/*
 * Its constructor just loads the companion XAML markup via InitializeComponent.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    public partial class RoutingLengthGaugeView
    {
        public RoutingLengthGaugeView()
        {
            InitializeComponent();
        }
    }
}
