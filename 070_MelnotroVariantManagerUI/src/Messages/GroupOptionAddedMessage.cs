using Melnotro.VariantManager.Contracts.Messages;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when an option was added to a group.
    /// </summary>
    public class GroupOptionAddedMessage : MessageBase
    {
        public GroupOptionAddedMessage(object sender, IGroup group, IOption option) : base(sender)
        {
            Group = group;
            Option = option;
        }

        public IGroup Group { get; }

        public IOption Option { get; }
    }
}
