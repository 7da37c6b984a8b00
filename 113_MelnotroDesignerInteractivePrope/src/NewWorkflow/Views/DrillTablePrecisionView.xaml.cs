/*
 * Code-behind for a XAML-defined Decorator; its constructor only loads the markup through
 * InitializeComponent, adding no logic.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for DrillTablePrecisionView.xaml
    /// </summary>
    public partial class DrillTablePrecisionView : Decorator
    {
        public DrillTablePrecisionView()
        {
            InitializeComponent();
        }
    }
}
