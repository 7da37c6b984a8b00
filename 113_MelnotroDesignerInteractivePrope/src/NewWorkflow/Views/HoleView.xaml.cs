/*
 * Code-behind for a XAML-defined Decorator whose constructor only loads the markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for HoleView.xaml
    /// </summary>
    public partial class HoleView : Decorator
    {
        public HoleView()
        {
            InitializeComponent();
        }
    }
}
