/*
 * A WPF Decorator view whose constructor does nothing but build the content declared in its XAML
 * markup.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    public partial class RoutingSubnetJumperLengthView : Decorator
    {
        public RoutingSubnetJumperLengthView()
        {
            InitializeComponent();
        }
    }
}
