/*
 * Code-behind for a XAML-defined Decorator; the constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for DrillTableSymbolsView.xaml
    /// </summary>
    public partial class DrillTableSymbolsView : Decorator
    {
        public DrillTableSymbolsView()
        {
            InitializeComponent();
        }
    }
}
