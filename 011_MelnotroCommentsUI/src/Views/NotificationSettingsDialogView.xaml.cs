/*
 * Window for notification settings that only loads its XAML-defined content.
 */
using System.Windows;

namespace Melnotro.Comments.UI.Views
{
    public partial class NotificationSettingsDialogView : Window
    {
        public NotificationSettingsDialogView()
        {
            this.InitializeComponent();
        }
    }
}
