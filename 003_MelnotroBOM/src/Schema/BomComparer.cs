/*
 * Compares two BOMs and lazily yields Removed, Modified and Added differences, variant by variant.
 * GetDifference gathers the variants of both BOMs plus the empty name, filters each side's
 * components for a variant, pairs every target component with a source one through GetExisting,
 * and compares matched pairs with BomComponentComparer on the requested parameters. Because
 * results are produced with yield, nothing is compared until the caller enumerates, and each
 * enumeration repeats the work.
 */
namespace Melnotro.BOM.Schema
{
    using Melnotro.BOM;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class BomComparer
    {
        /// <summary>
        /// The empty name stands for the pass that ignores named variants; GetDifference and
        /// GetComponentsByVariant detect it with IsNullOrEmpty.
        /// </summary>
        private const string NoVariation = "";

        public BomComparer(IComparableBom targetBom, IComparableBom sourceBom, IEnumerable<string> compareParameters)
        {
            this.targetBom = targetBom;
            this.sourceBom = sourceBom;
            this.compareParameters = compareParameters;
        }

        public IEnumerable<IBomDifference> GetDifference()
        {
            List<string> allVariants = this.GetUnionVariants();

            // The union always holds the empty name, so a count above one means at least one named
            // variant exists in either BOM.
            bool multiVariant = allVariants.Count() > 1;
            List<Tuple<string, ListSortDirection>> compareParametersList = this.compareParameters.Select(s => new Tuple<string, ListSortDirection>(s, ListSortDirection.Ascending)).ToList();

            if (!multiVariant)
            {
                // With no named variants, the single pass uses the target's CurrentVariant in
                // place of the empty name.
                allVariants.Clear();
                allVariants.Add(this.targetBom.CurrentVariant);
            }

            foreach (var variant in allVariants)
            {
                // Process variation only if it exists in all
                if ((string.IsNullOrEmpty(variant) || !multiVariant) || (this.targetBom.Variants.Contains(variant) && this.sourceBom.Variants.Contains(variant)))
                {
                    // The lists are materialized because GetExisting scans them once for every
                    // component on the other side.
                    List<IBomComponent> targetBomComponentsByVariant = this.GetComponentsByVariant(this.targetBom.Components, variant).ToList();
                    List<IBomComponent> sourceBomComponentsByVariant = this.GetComponentsByVariant(this.sourceBom.Components, variant).ToList();

                    // Iterate "old" components
                    foreach (var component in targetBomComponentsByVariant)
                    {
                        IBomComponent existing = this.GetExisting(component, sourceBomComponentsByVariant);

                        // Removed rows detection
                        if (existing is null)
                        {
                            yield return new BomDifference(component, BomCompareState.Removed, variant);
                            continue;
                        }

                        // Modified rows detection
                        List<Tuple<IBomParameter, IBomParameter>> differenceList = new List<Tuple<IBomParameter, IBomParameter>>();
                        // A difference list is supplied, so the comparer records every differing
                        // parameter pair instead of stopping at the first. The true flag makes a
                        // parameter that is missing on one side and empty or default on the other
                        // count as equal.
                        if (BomComponentComparer.Parameters(compareParametersList, differenceList, true).Compare(component, existing) != 0)
                        {
                            yield return new BomDifference(component, BomCompareState.Modified, variant, differenceList);
                            continue;
                        }
                    }

                    // Iterate "new" components
                    foreach (var component in sourceBomComponentsByVariant)
                    {
                        // A source component with no match in the target list is reported as
                        // Added; matched ones were already handled in the target loop.
                        if (this.GetExisting(component, targetBomComponentsByVariant) is null)
                        {
                            yield return new BomDifference(component, BomCompareState.Added, variant);
                            continue;
                        }
                    }
                }
            }
        }

        private List<string> GetUnionVariants()
        {
            return new List<string> { NoVariation }.Union(this.targetBom.Variants.Union(this.sourceBom.Variants)).ToList();
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a component passes when the name is empty and
        /// its Quantity is 1, or when it is manual and not an alternate. Otherwise it passes only
        /// when its quantity for the variant is 1. For example, in pass "A", a component whose
        /// quantity for "A" is 0 is dropped unless it is a manual non-alternate.
        /// </summary>
        private IEnumerable<IBomComponent> GetComponentsByVariant(IEnumerable<IBomComponent> components, string variantName)
        {
            foreach (var component in components)
            {
                var isAlternate = !(component.Parent is null);
                var isManual = ParameterName.Manual.IsManualParameter(this.GetItemType(component));

                // If no variation
                if (string.IsNullOrEmpty(variantName) && component.Quantity == 1
                    || (isAlternate == false && isManual))
                {
                    yield return component;
                }
                else if (component.QuantityForVariant[variantName] == 1) // If variation exists
                {
                    yield return component;
                }
            }
        }

        /// <summary>
        /// Gives null when the component has no ItemType parameter, and that null is what
        /// IsManualParameter then receives.
        /// </summary>
        private string GetItemType(IBomComponent component)
        {
            var itemTypeParam = component.Parameters.FirstOrDefault(p => p.Name == "ItemType");
            return itemTypeParam?.StrValue;
        }

        /// <summary>
        /// Manual non-alternates match on both UniqueId and Designator. Every other component must
        /// match on Designator. An alternate also needs another alternate with the same ItemGUID,
        /// while a non-alternate takes the first non-alternate with that designator. On duplicates,
        /// the first hit wins, and null means no match.
        /// </summary>
        private IBomComponent GetExisting(IBomComponent component, IEnumerable<IBomComponent> list)
        {
            IBomComponent existed = null;
            var designator = component.Parameters.FirstOrDefault(p => p.Name == "Designator")?.StrValue;

            if (ParameterName.Manual.IsManualParameter(this.GetItemType(component)) && !component.IsAlternate())
            {
                string uniqueId = component.Parameters.FirstOrDefault(p => p.Name == "UniqueId")?.StrValue;
                existed = list.FirstOrDefault(f => f.Parameters.Any(p => p.Name == "UniqueId" && p.StrValue == uniqueId)
                    && f.Parameters.Any(p => p.Name == "Designator" && p.StrValue == designator));
            }
            else
            {
                var found = list.Where(f => f.Parameters.Any(p => p.Name == "Designator" && p.StrValue == designator));

                if (component.IsAlternate())
                {
                    var itemGuid = component.Parameters.FirstOrDefault(p => p.Name == "ItemGUID")?.StrValue;
                    existed = found.FirstOrDefault(f => f.IsAlternate() && f.Parameters.Any(p => p.Name == "ItemGUID" && p.StrValue == itemGuid));
                }
                else
                {
                    existed = found.FirstOrDefault(w => !w.IsAlternate());
                }
            }

            return existed;
        }

        private readonly IComparableBom targetBom;
        private readonly IComparableBom sourceBom;
        private readonly IEnumerable<string> compareParameters;
    }
}
