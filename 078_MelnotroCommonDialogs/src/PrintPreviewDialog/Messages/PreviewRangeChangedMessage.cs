using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the range of pages to preview changed.
    /// </summary>
    public class PreviewRangeChangedMessage : MessageBase
    {
        public PreviewRangeChangedMessage(object sender) : base(sender)
        {
        }
    }
}
