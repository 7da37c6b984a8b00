/*
 * Code-behind for a XAML-defined Decorator; the constructor only loads the markup through
 * InitializeComponent, with no logic.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for NetPropertiesView.xaml
    /// </summary>
    public partial class NetPropertiesView : Decorator
    {
        public NetPropertiesView()
        {
            InitializeComponent();
        }
    }
}
