/*
 * Wraps a Component so its identity, naming and path properties pass straight through, and adds
 * two dictionaries keyed by variant. Code inside the assembly fills the mutable dictionaries,
 * while interface consumers get the same instances typed as read-only views.
 */
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using System.Collections.Generic;

namespace Melnotro.VariantManager.DataModel.Objects
{
    internal class VariantComponent : IVariantComponent
    {
        private readonly Component component;
        /// <summary>
        /// Holds at most one part per variant, since dictionary keys are unique.
        /// </summary>
        private readonly Dictionary<IVariant, IVariantPart> variantToPartMapping = new Dictionary<IVariant, IVariantPart>();
        private readonly Dictionary<IVariant, IOption> variantToOptionMapping = new Dictionary<IVariant, IOption>();

        public VariantComponent(Component component)
        {
            this.component = component;
        }

        public string Identity => component.Identity;
        public string UniqueIdPath => component.UniqueIdPath;
        public string LogicalDesignator => component.LogicalDesignator;
        public string Name => component.Name;
        public string Designator => component.Designator;
        public string PhysicalPath => component.PhysicalPath;

        IComponent IVariantComponent.Component => component;
        internal Component Component => component;

        IReadOnlyDictionary<IVariant, IVariantPart> IVariantComponent.VariantToPartMapping => variantToPartMapping;
        /// <summary>
        /// Returns the very dictionary behind the read-only interface view, so entries added here
        /// are visible through IVariantComponent.
        /// </summary>
        internal Dictionary<IVariant, IVariantPart> VariantToPartMapping => variantToPartMapping;

        IReadOnlyDictionary<IVariant, IOption> IVariantComponent.VariantToOptionMapping => variantToOptionMapping;
        internal Dictionary<IVariant, IOption> VariantToOptionMapping => variantToOptionMapping;
    }
}
