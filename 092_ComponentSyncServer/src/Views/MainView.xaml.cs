/*
 * Code-behind for the main view. It opens the add-data-source context menu anchored to the clicked
 * plus button, makes the menu visible while open and collapses it again when it closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace ComponentSync.Server.Views
{
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }

        private void ButtonPlusOnClick(object sender, RoutedEventArgs e)
        {
            AddDataSourceContextMenu.PlacementTarget = sender as Button;
            AddDataSourceContextMenu.Visibility = Visibility.Visible;
            AddDataSourceContextMenu.IsOpen = true;
        }

        private void AddDataSourceContextMenuClosed(object sender, RoutedEventArgs e)
        {
            AddDataSourceContextMenu.Visibility = Visibility.Collapsed;
        }
    }
}
