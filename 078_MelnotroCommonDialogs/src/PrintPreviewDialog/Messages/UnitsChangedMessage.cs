using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Messages
{
    /// <summary>
    /// Sent when the measurement units were toggled.
    /// </summary>
    public class UnitsChangedMessage : MessageBase
    {
        public UnitsChangedMessage(object sender) : base(sender)
        {
        }
    }
}
