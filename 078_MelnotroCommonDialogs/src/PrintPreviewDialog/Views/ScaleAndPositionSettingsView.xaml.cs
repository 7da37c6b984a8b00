/*
 * Code-behind for the scale and position user control; construction only calls InitializeComponent
 * to load its XAML.
 */
using System.Windows.Controls;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Annotations;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Views
{
    [UsedImplicitly]
    public partial class ScaleAndPositionSettingsView : UserControl
    {
        public ScaleAndPositionSettingsView()
        {
            InitializeComponent();
        }
    }
}
