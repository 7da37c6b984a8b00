/*
 * Code-behind for the ValidationList control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace InteractiveProperties.Providers.CM.Views.Controls
{
    public partial class ValidationList : UserControl
    {
        public ValidationList()
        {
            this.InitializeComponent();
        }
    }
}
