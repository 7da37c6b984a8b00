using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the print range goes back to its default after printing.
    /// </summary>
    public class ResetPrintRangeSettingsMessage : MessageBase
    {
        public ResetPrintRangeSettingsMessage(object sender) : base(sender)
        {
        }
    }
}
