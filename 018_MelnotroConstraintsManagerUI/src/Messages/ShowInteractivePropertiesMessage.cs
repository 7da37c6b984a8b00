using Infrastructure.Messaging.Interfaces;

namespace Melnotro.ConstraintsManager.UI.Messages
{
    /// <summary>
    /// A grid column's menu asked for the column chooser, which the Interactive Properties panel shows.
    /// </summary>
    public class ShowInteractivePropertiesMessage : IMessage
    {
        public ShowInteractivePropertiesMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }
}
