using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when a setting that changes the preview was edited.
    /// </summary>
    public class PreviewSettingsChangedNotificationMessage : MessageBase
    {
        public PreviewSettingsChangedNotificationMessage(object sender) : base(sender)
        {
        }
    }
}
