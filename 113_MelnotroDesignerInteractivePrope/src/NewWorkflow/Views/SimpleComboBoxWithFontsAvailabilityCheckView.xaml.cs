/*
 * A WPF Decorator view holding one child; its code-behind only builds the content declared in
 * XAML.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for SimpleComboBoxWithFontsAvailabilityCheckView.xaml
    /// </summary>
    public partial class SimpleComboBoxWithFontsAvailabilityCheckView : Decorator
    {
        public SimpleComboBoxWithFontsAvailabilityCheckView()
        {
            // Runs the generated loader, so the element tree exists once construction ends.
            InitializeComponent();
        }
    }
}
