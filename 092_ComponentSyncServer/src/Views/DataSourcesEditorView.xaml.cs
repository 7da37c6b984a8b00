/*
 * Code-behind for the data sources editor view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ComponentSync.Server.Views
{
    public partial class DataSourcesEditorView : UserControl
    {
        public DataSourcesEditorView()
        {
            InitializeComponent();
        }
    }
}
