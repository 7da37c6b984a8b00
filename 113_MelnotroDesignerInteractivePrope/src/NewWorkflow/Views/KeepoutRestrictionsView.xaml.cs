/*
 * Code-behind for a XAML-defined Decorator; the constructor does nothing except load its markup
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for KeepoutRestrictionsView.xaml
    /// </summary>
    public partial class KeepoutRestrictionsView : Decorator
    {
        public KeepoutRestrictionsView()
        {
            InitializeComponent();
        }
    }
}
