// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Messages.DialogMessage: asks open dialogs to close.
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.Designer.SystemDesign.UI.Messages
{
    public class DialogMessage : IMessage
    {
        public DialogMessage(object sender, DialogMessageType messageType)
        {
            Sender = sender;
            MessageType = messageType;
        }
        
        public object Sender { get; }
        public DialogMessageType MessageType { get; }
    }
}
