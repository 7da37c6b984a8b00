/*
 * Creates one HarnessConnectorAdapter for each harness connector under each hierarchy path of
 * every schematic. Each adapter is stored by connector id plus path, and also grouped per
 * schematic id plus path, with each group sorted at the end. CollectHarnessConnectorAdapters is
 * meant to run once per instance. Running it again would reach existing keys in both dictionaries,
 * and Dictionary.Add throws on those.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    public class HarnessConnectorAdaptersCollector
    {
        private readonly CompiledData compiledData;
        private readonly ProjectHierarchies hierarchies;
        /// <summary>
        /// Not called here; it is handed to each adapter.
        /// </summary>
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;
        private readonly Dictionary<HierarchyObjId, HarnessConnectorAdapter> harnessConnectorAdapters = new Dictionary<HierarchyObjId, HarnessConnectorAdapter>();
        private readonly Dictionary<HierarchyObjId, List<HarnessConnectorAdapter>> schematicHIdToHarnessConnectorsList = new Dictionary<HierarchyObjId, List<HarnessConnectorAdapter>>();

        public HarnessConnectorAdaptersCollector(CompiledData compiledData, Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider)
        {
            this.compiledData = compiledData;
            hierarchies = compiledData.Hierarchies;
            this.documentsProvider = documentsProvider;
        }

        /// <summary>
        /// Returns the live dictionary, which is filled only after CollectHarnessConnectorAdapters
        /// has run.
        /// </summary>
        public IReadOnlyDictionary<HierarchyObjId, HarnessConnectorAdapter> GetHarnessConnectorAdapters()
        {
            return harnessConnectorAdapters;
        }

        public IReadOnlyDictionary<HierarchyObjId, List<HarnessConnectorAdapter>> GetSchematicHIdToHarnessConnectorsList()
        {
            return schematicHIdToHarnessConnectorsList;
        }

        public void CollectHarnessConnectorAdapters()
        {
            foreach (SchematicData schematicData in compiledData.Project.Schematics.Values)
            {
                Layer2Id schematicId = schematicData.Id;

                IEnumerable<HierarchyPath> hierarchyPaths = hierarchies.GetAllHierarchy(schematicId);
                foreach (HierarchyPath hierarchyPath in hierarchyPaths)
                {
                    // Created only when the first connector appears, so a schematic without
                    // harness connectors has no group entry.
                    List<HarnessConnectorAdapter> harnessConnectorAdaptersList = null;
                    foreach (HarnessConnector harnessConnector in schematicData.GetObjectsByType<HarnessConnector>())
                    {
                        if (harnessConnectorAdaptersList == null)
                        {
                            harnessConnectorAdaptersList = new List<HarnessConnectorAdapter>();
                            schematicHIdToHarnessConnectorsList.Add(new HierarchyObjId(schematicId, hierarchyPath), harnessConnectorAdaptersList);
                        }

                        HierarchyObjId connectorHId = new HierarchyObjId(harnessConnector.Id, hierarchyPath);
                        // A fresh Layer3Id per adapter means the same connector under two
                        // hierarchy paths yields two distinct adapters.
                        HarnessConnectorAdapter harnessConnectorAdapter = new HarnessConnectorAdapter(Layer3Id.Create(), harnessConnector, hierarchyPath, documentsProvider);
                        // Dictionary.Add throws on a repeated key, so GetAllHierarchy must yield
                        // each path for a schematic only once.
                        harnessConnectorAdapters.Add(connectorHId, harnessConnectorAdapter);
                        harnessConnectorAdaptersList.Add(harnessConnectorAdapter);
                    }
                }
            }

            SortCollections();
        }

        /// <summary>
        /// Only the grouped lists are sorted. The keyed dictionary has no order to keep.
        /// </summary>
        private void SortCollections()
        {
            foreach (List<HarnessConnectorAdapter> harnessConnectorAdaptersList in schematicHIdToHarnessConnectorsList.Values)
            {
                harnessConnectorAdaptersList.Sort(HarnessConnectorAdapter.Compare);
            }
        }
    }
}
