/*
 * Defines a part that can take a component's place in a variant, tagged with a variation kind and
 * a predefined flag. Four shared static instances cover the fitted, not-fitted, alternate-part and
 * empty cases. They are built through the private constructor, which passes the name on as
 * identity, name and designator alike.
 */
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Properties;

namespace Melnotro.VariantManager.DataModel.Objects
{
    internal class VariantPart : Component, IVariantPart, IComponent
    {
        /// <summary>
        /// This constructor leaves IsPredefined false and supplies only the identity to the base
        /// component.
        /// </summary>
        public VariantPart(string identity, VariationKind kind) : base(identity)
        {
            Kind = kind;
        }

        private VariantPart(string name, VariationKind kind, bool isPredefined = true) : this(name, name, kind, isPredefined)
        { }

        public VariantPart(string name, string designator, VariationKind kind, bool isPredefined = true) 
            : base(name, name, designator)
        {
            Kind = kind;
            IsPredefined = isPredefined;
        }

        public VariationKind Kind { get; }
        public bool IsPredefined { get; }
        public bool IsDirty { get; internal set; }

        public static VariantPart Fitted { get; } = 
            new VariantPart(Resources.ComponentsView_Predefined_Fitted, VariationKind.Fitted, true);
        public static VariantPart NotFitted { get; } = 
            new VariantPart(Resources.ComponentsView_Predefined_NotFitted, VariationKind.NotFitted, true);
        public static VariantPart AlternatePart { get; } = 
            new VariantPart(Resources.ComponentsView_Predefined_AlternatePart, VariationKind.AlternatePart, true);
        /// <summary>
        /// EmptyPart passes an empty string for every base argument and the enum's default value as
        /// its kind.
        /// </summary>
        public static VariantPart EmptyPart { get; } = 
            new VariantPart(string.Empty, default(VariationKind), true);
    }
}
