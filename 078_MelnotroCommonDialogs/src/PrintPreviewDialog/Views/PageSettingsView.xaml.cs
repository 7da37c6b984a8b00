/*
 * Code-behind for the page settings user control, whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Annotations;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Views
{
    [UsedImplicitly]
    public partial class PageSettingsView : UserControl
    {
        public PageSettingsView()
        {
            InitializeComponent();
        }
    }
}
