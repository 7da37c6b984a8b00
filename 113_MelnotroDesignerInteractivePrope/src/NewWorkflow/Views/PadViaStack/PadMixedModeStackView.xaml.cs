/*
 * Code-behind for the mixed-mode pad stack view; the constructor only loads the XAML content.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PadViaStack
{
    /// <summary>
    /// Interaction logic for PadMixedModeStackView.xaml
    /// </summary>
    public partial class PadMixedModeStackView
    {
        public PadMixedModeStackView()
        {
            InitializeComponent();
        }
    }
}
