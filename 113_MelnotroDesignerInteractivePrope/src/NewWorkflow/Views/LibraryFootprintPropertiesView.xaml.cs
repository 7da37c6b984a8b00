/*
 * Code-behind for a XAML-defined Decorator; its constructor does nothing beyond loading the markup
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for LibraryFootprintPropertiesView.xaml
    /// </summary>
    public partial class LibraryFootprintPropertiesView : Decorator
    {
        public LibraryFootprintPropertiesView()
        {
            InitializeComponent();
        }
    }
}
