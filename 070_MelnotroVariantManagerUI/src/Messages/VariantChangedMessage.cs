using Melnotro.VariantManager.Contracts.Messages;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when a variant's name or flags were changed outside the views.
    /// </summary>
    public class VariantChangedMessage : MessageBase
    {
        public VariantChangedMessage(object sender, IVariant variant) : base(sender)
        {
            Variant = variant;
        }

        public IVariant Variant { get; }
    }
}
