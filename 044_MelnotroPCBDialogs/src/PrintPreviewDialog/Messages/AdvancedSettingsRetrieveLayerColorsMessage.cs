/*
 * An IMessage with only a read-only Sender, set once in the constructor; any data a handler needs
 * must come from elsewhere.
 */
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Messages
{
    public class AdvancedSettingsRetrieveLayerColorsMessage : IMessage
    {
        public AdvancedSettingsRetrieveLayerColorsMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }
}
