using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the collection of preview pages changed.
    /// </summary>
    public class PreviewsCollectionChangedNotificationMessage : MessageBase
    {
        public PreviewsCollectionChangedNotificationMessage(object sender) : base(sender)
        {
        }
    }
}
