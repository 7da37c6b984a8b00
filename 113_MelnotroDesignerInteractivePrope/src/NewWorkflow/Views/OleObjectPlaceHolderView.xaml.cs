/*
 * Code-behind for a XAML-defined Decorator; the constructor does nothing beyond loading the markup
 * via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for OleObjectPlaceHolderView.xaml
    /// </summary>
    public partial class OleObjectPlaceHolderView : Decorator
    {
        public OleObjectPlaceHolderView()
        {
            InitializeComponent();
        }
    }
}
