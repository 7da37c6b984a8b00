/*
 * A WPF Decorator view whose code-behind adds no handlers or state; the constructor just builds
 * its markup.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for SimpleCheckBoxWithFontsAvailabilityCheckView.xaml
    /// </summary>
    public partial class SimpleCheckBoxWithFontsAvailabilityCheckView : Decorator
    {
        public SimpleCheckBoxWithFontsAvailabilityCheckView()
        {
            // Must run before any named element is touched, since it creates them.
            InitializeComponent();
        }
    }
}
