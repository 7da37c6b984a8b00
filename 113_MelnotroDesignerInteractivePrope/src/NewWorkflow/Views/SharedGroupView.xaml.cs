/*
 * A WPF Decorator view with no logic of its own beyond building its markup-declared content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for SharedGroupView.xaml
    /// </summary>
    public partial class SharedGroupView : Decorator
    {
        public SharedGroupView()
        {
            // Named elements from the markup exist only after this call returns.
            InitializeComponent();
        }
    }
}
