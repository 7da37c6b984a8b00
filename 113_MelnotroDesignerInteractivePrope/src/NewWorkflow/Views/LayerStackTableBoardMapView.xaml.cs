/*
 * Code-behind for a XAML-defined Decorator; its constructor only loads the markup through
 * InitializeComponent, with no logic.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for LayerStackTableBoardMapView.xaml
    /// </summary>
    public partial class LayerStackTableBoardMapView : Decorator
    {
        public LayerStackTableBoardMapView()
        {
            InitializeComponent();
        }
    }
}
