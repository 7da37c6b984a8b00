/*
 * Code-behind for a tab content view; the constructor only loads its XAML markup through
 * InitializeComponent.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.BoardHealthCheck
{
    /// <summary>
    /// Interaction logic for HealthCheckTabContent.xaml
    /// </summary>
    public partial class HealthCheckTabContent
    {
        public HealthCheckTabContent()
        {
            InitializeComponent();
        }
    }
}
