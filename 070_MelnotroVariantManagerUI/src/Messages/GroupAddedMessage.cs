using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when a group was added to the document.
    /// </summary>
    public class GroupAddedMessage : MessageBase
    {
        public GroupAddedMessage(object sender) : base(sender)
        {
        }
    }
}
