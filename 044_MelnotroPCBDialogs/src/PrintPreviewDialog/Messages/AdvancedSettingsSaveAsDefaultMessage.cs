/*
 * An IMessage holding just the sender passed to its constructor; Sender may be null, since nothing
 * checks it.
 */
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Messages
{
    public class AdvancedSettingsSaveAsDefaultMessage : IMessage
    {
        public AdvancedSettingsSaveAsDefaultMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }
}
