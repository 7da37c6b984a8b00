using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the preview pages were regenerated.
    /// </summary>
    public class PagesRegeneratedMessage : MessageBase
    {
        public PagesRegeneratedMessage(object sender) : base(sender)
        {
        }
    }
}
