/*
 * Code-behind for the associated parts control; the constructor's InitializeComponent loads the
 * element tree defined in its XAML, and there is no other logic.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.Harness.Views.Controls
{
    /// <summary>
    /// Interaction logic for AssociatedParts.xaml
    /// </summary>
    public partial class AssociatedParts : UserControl
    {
        public AssociatedParts()
        {
            InitializeComponent();
        }
    }
}
