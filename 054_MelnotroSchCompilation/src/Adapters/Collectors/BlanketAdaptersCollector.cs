/*
 * Builds one BlanketAdapter for each blanket under each hierarchy path of every schematic, then
 * fills it from maps made by earlier collectors: sheet symbol adapters, line adapters per
 * connection, and two net item maps keyed by blanket plus path. Results are kept twice, once in a
 * flat list and once grouped per schematic id plus path, and both are sorted at the end.
 * CollectBlanketAdapters is meant to run once per instance. A second run would reach existing keys
 * in schematicHIdToBlanketsList, and Dictionary.Add throws on those.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    public class BlanketAdaptersCollector
    {
        private readonly CompiledData compiledData;
        private readonly ProjectHierarchies hierarchies;
        /// <summary>
        /// Not called here; it is handed to each BlanketAdapter.
        /// </summary>
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;
        private readonly List<BlanketAdapter> blanketAdapters = new List<BlanketAdapter>();
        private readonly Dictionary<HierarchyObjId, List<BlanketAdapter>> schematicHIdToBlanketsList = new Dictionary<HierarchyObjId, List<BlanketAdapter>>();

        public BlanketAdaptersCollector(CompiledData compiledData, Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider)
        {
            this.compiledData = compiledData;
            hierarchies = compiledData.Hierarchies;
            this.documentsProvider = documentsProvider;
        }

        public IReadOnlyList<BlanketAdapter> GetBlanketAdapters()
        {
            return blanketAdapters;
        }

        public IReadOnlyDictionary<HierarchyObjId, List<BlanketAdapter>> GetSchematicHIdToBlanketsList()
        {
            return schematicHIdToBlanketsList;
        }

        /// <summary>
        /// The four maps must be complete before this runs, because lookups that miss are silently
        /// skipped.
        /// </summary>
        public void CollectBlanketAdapters(IReadOnlyDictionary<ChannelHierarchyObjId, SheetSymbolAdapter> sheetSymbolAdapters,
            IReadOnlyDictionary<HierarchyObjId, List<LineAdapter>> connectionHIdToLines,
            IReadOnlyDictionary<HierarchyObjId, List<NetItemAdapter>> blanketHIdToPins,
            IReadOnlyDictionary<HierarchyObjId, List<NetItemAdapter>> blanketHIdToNetItems)
        {
            foreach (SchematicData schematicData in compiledData.Project.Schematics.Values)
            {
                Layer2Id schematicId = schematicData.Id;

                IEnumerable<HierarchyPath> hierarchyPaths = hierarchies.GetAllHierarchy(schematicId);
                foreach (HierarchyPath hierarchyPath in hierarchyPaths)
                {
                    // The group list is created only when the first blanket appears, so a
                    // schematic with no blankets gets no entry and readers must treat a missing
                    // key as empty.
                    List<BlanketAdapter> blanketsList = null;
                    foreach (Blanket blanket in schematicData.GetBlankets())
                    {
                        if (blanketsList == null)
                        {
                            blanketsList = new List<BlanketAdapter>();
                            schematicHIdToBlanketsList.Add(new HierarchyObjId(schematicId, hierarchyPath), blanketsList);
                        }

                        // Each adapter gets a fresh Layer3Id. The same blanket under two hierarchy
                        // paths therefore yields two adapters with different ids.
                        BlanketAdapter blanketAdapter = new BlanketAdapter(Layer3Id.Create(), blanket, hierarchyPath, documentsProvider);
                        blanketAdapters.Add(blanketAdapter);
                        blanketsList.Add(blanketAdapter);

                        CollectSheetSymbols(blanketAdapter, blanket, schematicData, hierarchyPath, sheetSymbolAdapters);
                        CollectLines(blanketAdapter, blanket, hierarchyPath, connectionHIdToLines);
                        CollectNetItems(blanketAdapter, blanket, hierarchyPath, blanketHIdToPins, blanketHIdToNetItems);
                    }
                }
            }

            SortCollections();
        }

        private static void CollectSheetSymbols(BlanketAdapter blanketAdapter, Blanket blanket,
            SchematicData schematicData, HierarchyPath hierarchyPath,
            IReadOnlyDictionary<ChannelHierarchyObjId, SheetSymbolAdapter> sheetSymbolAdapters)
        {
            //Get sheet symbols
            foreach (Layer2Id id in blanket.GetSheetSymbolsIds())
            {
                SheetSymbol sheetSymbol = schematicData.GetObject<SheetSymbol>(id);
                HierarchyObjId hierarchyObjId = new HierarchyObjId(id, hierarchyPath);
                // A repeat designator expands into several channels. For example, if IsRepeat is
                // true and Count is 4, channel indexes 0 to 3 are looked up. Otherwise only
                // channel 0 is looked up.
                RepeatsNames designators = RepeatsNames.Create(sheetSymbol.GetDesignator());
                int count = designators.IsRepeat ? designators.Count : 1;
                for (int i = 0; i < count; i++)
                {
                    // Channels with no adapter in the map are skipped.
                    if (sheetSymbolAdapters.TryGetValue(new ChannelHierarchyObjId(hierarchyObjId, i),
                        out SheetSymbolAdapter sheetSymbolAdapter))
                    {
                        blanketAdapter.AddSheetSymbol(sheetSymbolAdapter);
                    }
                }
            }
            // Sorted once, after every sheet symbol for this blanket has been added.
            blanketAdapter.SortSheetSymbols();
        }

        private static void CollectLines(BlanketAdapter blanketAdapter, Blanket blanket,
            HierarchyPath hierarchyPath,
            IReadOnlyDictionary<HierarchyObjId, List<LineAdapter>> connectionHIdToLines)
        {
            //Get lines
            foreach (Layer2Id id in blanket.GetConnectionsIds())
            {
                HierarchyObjId connHId = new HierarchyObjId(id, hierarchyPath);
                // A connection with no line adapters for this path adds nothing.
                if (connectionHIdToLines.TryGetValue(connHId, out List<LineAdapter> lineAdapters))
                {
                    blanketAdapter.AddLines(lineAdapters);
                }
            }
            blanketAdapter.SortLines();
        }

        /// <summary>
        /// Both maps use the same blanket-plus-path key. Pins are appended first, then the other
        /// net items, and no sort is applied to net items here.
        /// </summary>
        private static void CollectNetItems(BlanketAdapter blanketAdapter, Blanket blanket,
            HierarchyPath hierarchyPath,
            IReadOnlyDictionary<HierarchyObjId, List<NetItemAdapter>> blanketHIdToPins,
            IReadOnlyDictionary<HierarchyObjId, List<NetItemAdapter>> blanketHIdToNetItems)
        {
            //Get pins
            if (blanketHIdToPins.TryGetValue(new HierarchyObjId(blanket.Id, hierarchyPath),
                out List<NetItemAdapter> pinAdapters))
            {
                blanketAdapter.AddNetItems(pinAdapters);
            }

            //Get net items
            if (blanketHIdToNetItems.TryGetValue(new HierarchyObjId(blanket.Id, hierarchyPath),
                out List<NetItemAdapter> netItemAdapters))
            {
                blanketAdapter.AddNetItems(netItemAdapters);
            }
        }

        /// <summary>
        /// Sorts the flat list and every per-schematic group with the same comparer, so readers see
        /// a consistent order in both.
        /// </summary>
        private void SortCollections()
        {
            //Sort blankets list
            blanketAdapters.Sort(BlanketAdapter.Compare);
            foreach (List<BlanketAdapter> blanketsList in schematicHIdToBlanketsList.Values)
            {
                blanketsList.Sort(BlanketAdapter.Compare);
            }
        }
    }
}
