/*
 * Code-behind for a modeless WPF window that puts a given view into its presenter and shows it
 * with Show, returning without waiting for it to close.
 */
using System.Windows.Controls;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.UI
{
    /// <summary>
    /// Interaction logic for PropertyDialog.xaml
    /// </summary>
    public partial class PropertyDialog 
    {
        public PropertyDialog()
        {
            InitializeComponent();
        }

        public void ShowProperties(UserControl view)
        {
            PropertiesPresenter.Content = view;
            Show();
        }
    }
}
