using Melnotro.VariantManager.Contracts.Messages;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when an option of a group was renamed.
    /// </summary>
    public class GroupOptionRenamedMessage : MessageBase
    {
        public GroupOptionRenamedMessage(object sender, IGroup group, IOption option) : base(sender)
        {
            Group = group;
            Option = option;
        }

        public IGroup Group { get; }

        public IOption Option { get; }
    }
}
