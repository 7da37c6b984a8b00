using Melnotro.VariantManager.Contracts.Messages;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.UI.Messages
{
    /// <summary>
    /// Sent when the part of a component in a variant was replaced outside the views.
    /// </summary>
    public class ComponentVariationChanged : MessageBase
    {
        public ComponentVariationChanged(object sender, IVariantComponent component, IVariant variant, IVariantPart variantPart) : base(sender)
        {
            Component = component;
            Variant = variant;
            VariantPart = variantPart;
        }

        public IVariantComponent Component { get; }

        public IVariant Variant { get; }

        public IVariantPart VariantPart { get; }
    }
}
