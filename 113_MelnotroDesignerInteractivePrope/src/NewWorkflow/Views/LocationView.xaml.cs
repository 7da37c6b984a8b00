/*
 * Code-behind for a XAML-defined Decorator; the constructor calls the base constructor, then only
 * loads the markup.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Interaction logic for LocationView.xaml
    /// </summary>
    public partial class LocationView : Decorator
    {
        public LocationView() : base()
        {
            InitializeComponent();
        }
    }
}
