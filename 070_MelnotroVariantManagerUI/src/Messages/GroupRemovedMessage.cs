using Melnotro.VariantManager.Contracts.Messages;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when a group was removed from the document.
    /// </summary>
    public class GroupRemovedMessage : MessageBase
    {
        public GroupRemovedMessage(object sender) : base(sender)
        {
        }
    }
}
