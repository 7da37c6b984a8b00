/*
 * Code-behind for the AvailableRuleList control; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace InteractiveProperties.Providers.CM.Views.Controls
{
    public partial class AvailableRuleList : UserControl
    {
        public AvailableRuleList()
        {
            this.InitializeComponent();
        }
    }
}
