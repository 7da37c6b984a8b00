/*
 * Code-behind for the cavities control, holding only the constructor that loads its XAML layout
 * through InitializeComponent.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.Harness.Views.Controls
{
    /// <summary>
    /// Interaction logic for Cavities.xaml
    /// </summary>
    public partial class Cavities : UserControl
    {
        public Cavities()
        {
            InitializeComponent();
        }
    }
}
