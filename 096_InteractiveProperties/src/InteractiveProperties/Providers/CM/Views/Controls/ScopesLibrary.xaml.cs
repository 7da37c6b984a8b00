/*
 * Code-behind for the ScopesLibrary control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace InteractiveProperties.Providers.CM.Views.Controls
{
    public partial class ScopesLibrary : UserControl
    {
        public ScopesLibrary()
        {
            this.InitializeComponent();
        }
    }
}
