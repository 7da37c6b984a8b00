/*
 * Wraps an IVariantPart for display and exposes its flags, kind and component name. Two wrappers
 * count as equal when their source parts are equal, so they behave as one in collections and
 * lookups. The hash code comes from the same source part, which keeps it consistent with Equals.
 */
using System;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Infrastructure.Messaging.Interfaces;
using Enums = Melnotro.VariantManager.Contracts.DataModel.Enums;

namespace Melnotro.VariantManager.UI.ViewModels.Common
{
    public class VariantPartViewModel : ViewModelBase
    {
        private readonly IVariantPart variantPart;

        public VariantPartViewModel(IVariantPart variantPart, IMessenger messenger)
            : base(messenger)
        {
            this.variantPart = variantPart;
        }

        public bool IsPredefined => variantPart.IsPredefined;

        public string Name => ((IComponent)variantPart).Name;

        public Enums.VariationKind Kind => variantPart.Kind;

        /// <summary>
        /// When variantPart is null the cast yields null, and the conditional access turns that
        /// into false.
        /// </summary>
        public bool IsManaged => ((IComponent)variantPart)?.IsManaged ?? false;

        /// <summary>
        /// The result is true only for parts that are not predefined and whose Kind is
        /// Modification. For example, a predefined Modification part gives false.
        /// </summary>
        public override bool IsModified => !IsPredefined && Kind == Enums.VariationKind.Modification;

        public override string ToString()
        {
            return Name;
        }

        public IVariantPart GetSourceObject()
        {
            return variantPart;
        }

        /// <summary>
        /// A null argument or a different runtime type gives false before the typed comparison
        /// runs. This means a subclass instance never equals a base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (obj.GetType() != GetType()) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals((VariantPartViewModel)obj);
        }

        public override int GetHashCode()
        {
            // A null source part hashes to 0.
            return variantPart?.GetHashCode() ?? 0;
        }

        protected bool Equals(VariantPartViewModel other)
        {
            // The comparison goes through the source part's own Equals, not through reference
            // identity of the wrappers.
            return other.GetSourceObject().Equals(GetSourceObject());
        }
    }
}
