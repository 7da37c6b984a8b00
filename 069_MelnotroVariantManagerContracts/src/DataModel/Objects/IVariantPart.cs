/*
 * Extends IComponent with a variation kind and predefined and dirty flags for one part.
 */
using Melnotro.VariantManager.Contracts.DataModel.Enums;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    public interface IVariantPart : IComponent
    {
        VariationKind Kind { get; }
        bool IsPredefined { get; }
        bool IsDirty { get; }
    }
}
