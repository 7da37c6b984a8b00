/*
 * Code-behind for the destination view; it loads its XAML content and adds no logic.
 */
using System.Windows.Controls;

namespace ComponentSync.Server.Views
{
    public partial class DestinationView : UserControl
    {
        public DestinationView()
        {
            InitializeComponent();
        }
    }
}
