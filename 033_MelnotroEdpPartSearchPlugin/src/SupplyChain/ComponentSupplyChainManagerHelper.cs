/*
 * Answers the host's batch requests for the supply-chain parts of schematic components. Both
 * public methods walk the given list and keep the components that have an item GUID. For each one
 * they search parts from the supplier links in its parameters, and they wrap the resulting map in
 * one dictionary type that serves both host interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.PartSearch.Plugin.EdpInteraction;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using Rt_Schematic;
using RT_SafeInterfaceList;
using RT_SupplyChain;

namespace Melnotro.Edp.PartSearch.Plugin.SupplyChain
{
    internal static class ComponentSupplyChainManagerHelper
    {
        public static IComponentSupplierPartsDictionary BatchGetSupplierLinksForManagedComponents(ISafeInterfaceList schComponents) =>
            new ComponentPartsDictionary(BatchGetManufacturerParts(schComponents));

        public static IComponentManufacturerPartsDictionary BatchGetManufacturerPartsForManagedComponents(ISafeInterfaceList schComponents) =>
            new ComponentPartsDictionary(BatchGetManufacturerParts(schComponents));

        /// <summary>
        /// The manufacturer parts of each managed component (one with an item GUID), by unique id,
        /// from the supplier links written in its parameters. Other objects are skipped.
        /// </summary>
        private static Dictionary<string, List<ManufacturerPart>> BatchGetManufacturerParts(ISafeInterfaceList schComponents)
        {
            var result = new Dictionary<string, List<ManufacturerPart>>();
            for (var i = 0; i < schComponents.GetCount(); i++)
            {
                // Objects that are not components, and components with an empty item GUID, get no
                // entry.
                if (schComponents.GetItem(i) is ISch_Component component && !string.IsNullOrEmpty(component.GetState_ItemGUID()))
                {
                    // A repeated unique id overwrites the earlier entry; the search is called even
                    // for a component that has no supplier pairs.
                    result[component.GetState_UniqueId()] = SupplierLinksManagerHelper.BatchPartSearchBySpnList(SchComponentHelper.GetSupplierPartDescriptors(component));
                }
            }

            return result;
        }

        private class ComponentPartsDictionary : IComponentSupplierPartsDictionary, IComponentManufacturerPartsDictionary
        {
            private readonly Dictionary<string, List<ManufacturerPart>> parts;

            public ComponentPartsDictionary(Dictionary<string, List<ManufacturerPart>> parts) => this.parts = parts;

            public ISupplierPartsCollection GetSupplierParts(string componentUniqueId) => new SupplierLinksCollectionWrapper(Find(componentUniqueId));

            public IManufacturerPartsCollection GetManufacturerParts(string componentUniqueId) => new ManufacturerPartsCollectionWrapper(Find(componentUniqueId));

            /// <summary>
            /// A null id, or one missing from the map, gives an empty collection rather than null.
            /// </summary>
            private IEnumerable<ManufacturerPart> Find(string componentUniqueId) =>
                componentUniqueId != null && parts.TryGetValue(componentUniqueId, out var found) ? found : Enumerable.Empty<ManufacturerPart>();
        }
    }
}
