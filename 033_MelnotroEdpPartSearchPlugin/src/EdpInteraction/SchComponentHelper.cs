/*
 * Reads and writes the supplier links that a schematic component stores as numbered parameter
 * pairs. Reading gathers the parameters once into a name-to-text map and walks the numbers upward,
 * and the resulting descriptors feed a batch part search. Writing removes every numbered supplier
 * parameter and then writes the edited parts' links back as a new sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.PartSearch.Plugin.SupplyChain;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using Rt_Schematic;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    /// <summary>
    /// The supplier links of a schematic component, kept in its parameters "Supplier N" and
    /// "Supplier Part Number N" numbered from 1.
    /// </summary>
    internal static class SchComponentHelper
    {
        /// <summary>
        /// Both prefixes end with a space before the number, and the second one also begins with
        /// the text of the first.
        /// </summary>
        private const string SupplierParameter = "Supplier ";
        private const string SupplierPartNumberParameter = "Supplier Part Number ";

        /// <summary>Null when the component has no supplier links.</summary>
        public static List<ManufacturerPart> ExtractManufacturerPartsFromSchComponent(ISch_Component schComponent)
        {
            var descriptors = GetSupplierPartDescriptors(schComponent);
            // Skips the batch search entirely when no pair is found.
            return descriptors.Count == 0 ? null : SupplierLinksManagerHelper.BatchPartSearchBySpnList(descriptors);
        }

        /// <summary>
        /// Reads the pairs from 1 up to the first number missing either parameter; a pair with an
        /// empty value is skipped.
        /// </summary>
        public static List<SupplierPartDescriptor> GetSupplierPartDescriptors(ISch_Component schComponent)
        {
            // When a name occurs more than once, the text of the first parameter the iterator
            // returns wins.
            var values = GetParameters(schComponent).GroupBy(p => p.GetState_Name()).ToDictionary(g => g.Key, g => g.First().GetState_Text());
            var descriptors = new List<SupplierPartDescriptor>();
            // The walk stops at the first number that lacks either name. Example: pairs 1 and 3
            // present with no pair 2 yields only pair 1.
            for (var i = 1; values.TryGetValue(SupplierParameter + i, out var supplier) && values.TryGetValue(SupplierPartNumberParameter + i, out var partNumber); i++)
            {
                // An empty value skips its pair but the walk goes on to the next number.
                if (!string.IsNullOrEmpty(supplier) && !string.IsNullOrEmpty(partNumber))
                {
                    descriptors.Add(new SupplierPartDescriptor(supplier, partNumber));
                }
            }

            return descriptors;
        }

        /// <summary>
        /// Replaces the component's supplier parameters with the links of the edited parts,
        /// numbered from 1 in their order.
        /// </summary>
        public static void UpdateSchComponent(ISch_Component schComponent, IEnumerable<ManufacturerPart> originalParts, IEnumerable<ManufacturerPart> editedParts)
        {
            // The matching parameters are collected into a list before any removal, so the
            // iteration is complete before the component changes.
            foreach (var parameter in GetParameters(schComponent).Where(p => IsSupplierParameter(p.GetState_Name())).ToList())
            {
                schComponent.Remove_Parameter(parameter);
            }

            var number = 1;
            // The links of all edited parts are flattened in order. Example: two parts with two
            // and one links are written as pairs 1 to 3.
            foreach (var link in editedParts.SelectMany(p => p.SupplierLinks))
            {
                AddParameter(schComponent, SupplierParameter + number, link.SupplierName);
                AddParameter(schComponent, SupplierPartNumberParameter + number, link.SupplierPartNumber);
                number++;
            }
        }

        /// <summary>
        /// "Supplier Part Number 2" starts with "Supplier ", but "Part Number 2" does not parse, so
        /// the second test catches it; a name like "Supplier Notes" matches neither test and is
        /// kept.
        /// </summary>
        private static bool IsSupplierParameter(string name) =>
            name != null && (name.StartsWith(SupplierParameter) && int.TryParse(name.Substring(SupplierParameter.Length), out _)
                             || name.StartsWith(SupplierPartNumberParameter) && int.TryParse(name.Substring(SupplierPartNumberParameter.Length), out _));

        private static void AddParameter(ISch_Component schComponent, string name, string value)
        {
            // The parameter is added to the component first, then named and given its text.
            var parameter = schComponent.AddSchParameter();
            parameter.SetState_Name(name);
            parameter.SetState_Text(value);
        }

        private static IEnumerable<ISch_Parameter> GetParameters(ISch_Component schComponent)
        {
            // Iterates only the component's first level, filtered to parameter objects; the loop
            // ends when the iterator yields nothing more or yields a non-parameter.
            var iterator = schComponent.SchIterator_Create();
            var filter = new TObjectSet(TObjectId.eParameter);
            iterator.AddFilter_ObjectSet(ref filter);
            iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
            for (var parameter = iterator.FirstSchObject() as ISch_Parameter; parameter != null; parameter = iterator.NextSchObject() as ISch_Parameter)
            {
                // Lazy: each enumeration creates a new iterator and reads the component's
                // parameters as they are at that moment.
                yield return parameter;
            }
        }
    }
}
