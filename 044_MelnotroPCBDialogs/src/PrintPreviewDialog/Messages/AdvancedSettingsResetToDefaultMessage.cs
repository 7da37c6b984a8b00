/*
 * A message whose only payload is the sender given at construction; receivers can tell it apart
 * only by its type.
 */
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Messages
{
    public class AdvancedSettingsResetToDefaultMessage : IMessage
    {
        public AdvancedSettingsResetToDefaultMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }
}
