using Melnotro.VariantManager.Contracts.Messages;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when an option was removed from a group.
    /// </summary>
    public class GroupOptionRemovedMessage : MessageBase
    {
        public GroupOptionRemovedMessage(object sender, IGroup group, IOption option) : base(sender)
        {
            Group = group;
            Option = option;
        }

        public IGroup Group { get; }

        public IOption Option { get; }
    }
}
