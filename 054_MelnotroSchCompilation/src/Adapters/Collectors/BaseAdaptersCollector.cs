/*
 * Records which blankets each net item lies under, keyed by blanket id plus the item's hierarchy
 * path, for derived collectors to fill and callers to read once collection is done.
 * CheckIfIsPartOfBlankets caches the matching blanket ids per object id in objectIdToBlanketsIds.
 * Only the first call for an id runs the geometry test against the item's schematic. Later calls
 * for that id, such as the same object under another hierarchy path, reuse the cached ids and only
 * add the item to the blanket lists for their own path.
 */
using System.Collections.Generic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    public abstract class BaseAdaptersCollector
    {
        protected readonly IProjectAdapter ProjectAdapter;
        /// <summary>
        /// Built once from the compiled data and shared with derived collectors.
        /// </summary>
        protected readonly NetItemsIdsProvider NetItemsIdsProvider;

        protected BaseAdaptersCollector(IProjectAdapter projectAdapter, CompiledData compiledData)
        {
            ProjectAdapter = projectAdapter;
            NetItemsIdsProvider = new NetItemsIdsProvider(compiledData.Project, compiledData.Hierarchies, compiledData.ProjectOptions,
                compiledData.DifferentialPairNameResolver, compiledData.HierarchyMode);
        }

        /// <summary>
        /// Returns the live dictionary rather than a snapshot, so it only holds complete results
        /// after every CheckIfIsPartOfBlankets call has run.
        /// </summary>
        public IReadOnlyDictionary<HierarchyObjId, List<NetItemAdapter>> GetBlanketHIdToNetItems()
        {
            return blanketHIdToNetItems;
        }

        /// <summary>
        /// Reads netItem.Info.Value, so the item's Info must have a value. Repeated calls for the
        /// same item and path add it to the same lists again.
        /// </summary>
        protected void CheckIfIsPartOfBlankets(NetItemAdapter netItem, Point location1, Point? location2 = null)
        {
            Layer2Id id = netItem.Info.Value.Id;
            if (objectIdToBlanketsIds.TryGetValue(id, out List<Layer2Id> blanketsIds))
            {
                blanketsIds.ForEach(blanketId =>
                {
                    HierarchyObjId blanketHId = new HierarchyObjId(blanketId, netItem.HierarchyPath);
                    if (!blanketHIdToNetItems.TryGetValue(blanketHId, out List<NetItemAdapter> list))
                    {
                        blanketHIdToNetItems.Add(blanketHId, list = new List<NetItemAdapter>());
                    }

                    list.Add(netItem);
                });
                return;
            }

            // The empty list is cached before the scan, so an item that matches no blanket is also
            // remembered and later calls return early with nothing added.
            objectIdToBlanketsIds.Add(id, blanketsIds = new List<Layer2Id>());
            SchematicData schematicData = ProjectAdapter.Schematics.Get(netItem.Info.Value.GetSchematicId());
            IEnumerable<Blanket> blankets = schematicData.GetBlankets();
            foreach (Blanket blanket in blankets)
            {
                // When a second point is given, either point lying inside the blanket is enough.
                // The cache is keyed by id alone, so the points from the first call decide the
                // blankets for every later call with that id.
                if (blanket.IsPointPartOfBlanket(location1) || (location2.HasValue && blanket.IsPointPartOfBlanket(location2.Value)))
                {
                    blanketsIds.Add(blanket.Id);

                    HierarchyObjId blanketHId = new HierarchyObjId(blanket.Id, netItem.HierarchyPath);
                    if (!blanketHIdToNetItems.TryGetValue(blanketHId, out List<NetItemAdapter> list))
                    {
                        blanketHIdToNetItems.Add(blanketHId, list = new List<NetItemAdapter>());
                    }
                    list.Add(netItem);
                }
            }
        }

        private readonly Dictionary<HierarchyObjId, List<NetItemAdapter>> blanketHIdToNetItems = new Dictionary<HierarchyObjId, List<NetItemAdapter>>();
        private readonly Dictionary<Layer2Id, List<Layer2Id>> objectIdToBlanketsIds = new Dictionary<Layer2Id, List<Layer2Id>>();
    }
}
