/*
 * Code-behind for a XAML-defined Decorator; its constructor only loads the markup through
 * InitializeComponent, adding nothing else.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for OleObjectEditDataView.xaml
    /// </summary>
    public partial class OleObjectEditDataView : Decorator
    {
        public OleObjectEditDataView()
        {
            InitializeComponent();
        }
    }
}
