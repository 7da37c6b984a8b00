/*
 * Builds one net item adapter for each occurrence (Layer3Id) of a connectable object across the
 * plain, wide, bus and harness signals of the compiled data. An occurrence already built is
 * skipped when another signal reaches it, so only the first signal in that order shapes it. Each
 * adapter is filed as kept or removed, both by its occurrence id and in lists grouped by schematic
 * object and hierarchy path. Kept sheet entries are attached to their sheet symbol channel, then
 * ports and sheet entries are linked and each symbol's entries are sorted. The getters only hold
 * full results after CollectNetItemAdapters has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using SchematicUtils = Melnotro.Sch.Core.DesignUtils.SchematicUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Rt_Schematic;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    /// <summary>
    /// Makes the net items (net labels, ports, power objects, off-sheet connectors, sheet entries,
    /// harness entries and directives) of the compiled signals, one for each occurrence of an
    /// object. A power object or no-ERC marker reached again on the same sheet instance by another
    /// signal (a local and a global net both hold it) gives a removed item.
    /// </summary>
    public class NetItemAdaptersCollector : BaseAdaptersCollector
    {
        private readonly CompiledData compiledData;
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;

        /// <summary>
        /// An occurrence id sits in this map or in removedNetItemAdapters, never both, because the
        /// build loop checks both maps first.
        /// </summary>
        private readonly Dictionary<Layer3Id, NetItemAdapter> netItemAdapters = new Dictionary<Layer3Id, NetItemAdapter>();
        private readonly Dictionary<Layer3Id, NetItemAdapter> removedNetItemAdapters = new Dictionary<Layer3Id, NetItemAdapter>();
        /// <summary>
        /// One list per schematic object per hierarchy path, so an object on a sheet placed twice
        /// gets two lists.
        /// </summary>
        private readonly Dictionary<HierarchyObjId, IDMObjectsList> schematicHIdToNetItemsList = new Dictionary<HierarchyObjId, IDMObjectsList>();
        private readonly Dictionary<HierarchyObjId, IDMObjectsList> schematicHIdToRemovedNetItemsList = new Dictionary<HierarchyObjId, IDMObjectsList>();
        /// <summary>
        /// Holds document object id, hierarchy path and object type; a tuple is added the first
        /// time a power object is kept, and a second Add of it returns false.
        /// </summary>
        private readonly HashSet<(Layer2Id, HierarchyPath, TObjectId)> placedObjects = new HashSet<(Layer2Id, HierarchyPath, TObjectId)>();

        public NetItemAdaptersCollector(IProjectAdapter projectAdapter, CompiledData compiledData,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider)
            : base(projectAdapter, compiledData)
        {
            this.compiledData = compiledData;
            this.documentsProvider = documentsProvider;
        }

        /// <summary>
        /// The live dictionaries are handed out as read-only views, so they show changes made by
        /// later collection runs.
        /// </summary>
        public IReadOnlyDictionary<Layer3Id, NetItemAdapter> GetNetItemAdapters() => netItemAdapters;

        public IReadOnlyDictionary<Layer3Id, NetItemAdapter> GetRemovedNetItemAdapters() => removedNetItemAdapters;

        public IReadOnlyDictionary<HierarchyObjId, IDMObjectsList> GetSchematicHIdToNetItemsList() => schematicHIdToNetItemsList;

        public IReadOnlyDictionary<HierarchyObjId, IDMObjectsList> GetSchematicHIdToRemovedNetItemsList() => schematicHIdToRemovedNetItemsList;

        /// <summary>
        /// Runs once, after the sheet symbols are collected, so that sheet entries can be given the
        /// sheet symbol channel they belong to.
        /// </summary>
        public void CollectNetItemAdapters(IReadOnlyDictionary<ChannelHierarchyObjId, SheetSymbolAdapter> sheetSymbolAdapters)
        {
            // This order decides which signal builds an object reached by several: plain signals
            // first, then wide, bus and harness, and a net label takes that first signal's
            // context.
            var signals = compiledData.GetSignals().Concat(compiledData.GetWideSignals()).Concat(compiledData.GetBusSignals()).Concat(compiledData.GetHarnessSignals());
            foreach (var signal in signals)
            {
                foreach (var objectInfo in signal.Objects)
                {
                    // Skips occurrences already filed, so Dictionary.Add below cannot meet a
                    // duplicate key.
                    if (netItemAdapters.ContainsKey(objectInfo.Id) || removedNetItemAdapters.ContainsKey(objectInfo.Id))
                    {
                        continue;
                    }

                    var netItem = Build(objectInfo, signal);
                    // Objects of other kinds are not filed, so each signal that reaches them tries
                    // Build again and gets null again.
                    if (netItem == null)
                    {
                        continue;
                    }

                    // Only power objects and no-ERC markers can stand twice on a sheet instance (a
                    // local and a global net both reach them); the nets take the second one as removed.
                    var isFirstOccurrence = !(objectInfo.Value is PowerObject || objectInfo.Value is NoErc) ||
                                            placedObjects.Add((objectInfo.Value.Id, objectInfo.HierarchyPath, objectInfo.Type));
                    // Grouping uses the schematic id with the hierarchy path, so one object placed
                    // on several sheet instances gets one list per instance.
                    var schematicHId = new HierarchyObjId(objectInfo.Value.GetSchematicId(), objectInfo.HierarchyPath);
                    // For example, GND on sheet instance A reached first by a local net and then
                    // by a global net: the first occurrence adds the tuple and is kept, the second
                    // finds it and is filed as removed.
                    if (isFirstOccurrence)
                    {
                        netItemAdapters.Add(objectInfo.Id, netItem);
                        GetList(schematicHIdToNetItemsList, schematicHId).Add(netItem);
                    }
                    else
                    {
                        removedNetItemAdapters.Add(objectInfo.Id, netItem);
                        GetList(schematicHIdToRemovedNetItemsList, schematicHId).Add(netItem);
                    }

                    // Only kept sheet entries join a channel; the channel is looked up through the
                    // entry's owning sheet symbol.
                    if (netItem is NetItemSheetEntryAdapter sheetEntryAdapter && isFirstOccurrence &&
                        FindSheetSymbolChannel(sheetSymbolAdapters, sheetEntryAdapter.SheetEntry.OwnerObject.Id, objectInfo) is SheetSymbolAdapter sheetSymbolAdapter)
                    {
                        sheetSymbolAdapter.AddSheetEntry(sheetEntryAdapter);
                    }
                }
            }

            // Links are made after every signal is walked, so a port built by a later signal is
            // still found.
            LinkPortsAndSheetEntries();
            // A null symbol map is allowed; sorting waits until every entry has been added.
            foreach (var sheetSymbolAdapter in sheetSymbolAdapters?.Values ?? Enumerable.Empty<SheetSymbolAdapter>())
            {
                sheetSymbolAdapter.SortSheetEntries();
            }
        }

        /// <summary>A port and the sheet entry of its parent sheet symbol that the signal joined point at each other.</summary>
        private void LinkPortsAndSheetEntries()
        {
            // Removed items are linked as well, so a removed entry can still point at its port.
            foreach (var netItem in netItemAdapters.Values.Concat(removedNetItemAdapters.Values))
            {
                // The port is found by its occurrence id in either map; a port that was never
                // built as a net item leaves the entry unlinked.
                if (netItem is NetItemSheetEntryAdapter sheetEntryAdapter && sheetEntryAdapter.Info?.LinkPort is PortInfo portInfo &&
                    TryGetNetItem(portInfo.Id, out var linkedPort) && linkedPort is NetItemPortAdapter portAdapter)
                {
                    sheetEntryAdapter.SetLinkedPort(portAdapter);
                    portAdapter.SetLinkedSheetEntry(sheetEntryAdapter);
                }
            }
        }

        /// <summary>
        /// The channel of the sheet symbol a sheet entry occurrence belongs to: the only channel of
        /// a plain symbol, or for a repeated one the channel named with the occurrence's repeat
        /// value (U3 for repeat value 3).
        /// </summary>
        private static SheetSymbolAdapter FindSheetSymbolChannel(IReadOnlyDictionary<ChannelHierarchyObjId, SheetSymbolAdapter> sheetSymbolAdapters,
            Layer2Id sheetSymbolId, ObjectInfo objectInfo)
        {
            // Without symbol adapters the sheet entry is simply left unattached.
            if (sheetSymbolAdapters == null)
            {
                return null;
            }

            var symbolHId = new HierarchyObjId(sheetSymbolId, objectInfo.HierarchyPath);
            // Channels of this symbol instance are sorted by ChannelIndex, so channels[0] is
            // always the lowest-index channel.
            var channels = sheetSymbolAdapters.Where(pair => pair.Key.HierarchyObjId.Equals(symbolHId)).OrderBy(pair => pair.Key.ChannelIndex)
                .Select(pair => pair.Value).ToList();
            // A plain symbol, or an occurrence with no repeat value, takes the first channel, or
            // null when the symbol has none.
            if (channels.Count <= 1 || !objectInfo.RepeatValue.HasValue)
            {
                return channels.FirstOrDefault();
            }

            // Invariant culture keeps the digits free of locale formatting; the first channel in
            // index order whose name ends with them wins, and with no match the lowest-index
            // channel is used.
            var repeatValue = objectInfo.RepeatValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return channels.FirstOrDefault(channel => channel.Name != null && channel.Name.EndsWith(repeatValue, StringComparison.Ordinal)) ?? channels[0];
        }

        private bool TryGetNetItem(Layer3Id id, out NetItemAdapter netItem)
        {
            // Kept items are searched first, then removed ones.
            return netItemAdapters.TryGetValue(id, out netItem) || removedNetItemAdapters.TryGetValue(id, out netItem);
        }

        private NetItemAdapter Build(ObjectInfo objectInfo, SignalInfo signal)
        {
            var hierarchyPath = objectInfo.HierarchyPath;
            // Every kind of item gets the same id provider, which adds the multi-channel part to
            // the id.
            Func<BaseObjectInfo, string> idProvider = NetItemsIdsProvider.GetIdWithMultiChannelPart;
            NetItemAdapter netItem;
            switch (objectInfo.Value)
            {
                case NetLabel netLabel:
                    // Only net labels receive the signal's context.
                    netItem = new NetItemLabelAdapter(objectInfo.Id, hierarchyPath, objectInfo, documentsProvider, idProvider, netLabel, signal.Context);
                    CheckIfIsPartOfBlankets(netItem, netLabel.Location);
                    break;
                // A port whose info is not a PortInfo does not match here and is tried against the
                // remaining cases.
                case Port port when objectInfo is PortInfo portInfo:
                    netItem = new NetItemPortAdapter(objectInfo.Id, hierarchyPath, portInfo, documentsProvider, idProvider, port);
                    CheckIfIsPartOfBlankets(netItem, port.Location);
                    break;
                case PowerObject powerObject:
                    netItem = new NetItemPowerObjectAdapter(objectInfo.Id, hierarchyPath, objectInfo, documentsProvider, idProvider, powerObject);
                    CheckIfIsPartOfBlankets(netItem, powerObject.Location);
                    break;
                case CrossSheetConnector crossSheetConnector:
                    netItem = new NetItemCrossSheetAdapter(objectInfo.Id, hierarchyPath, objectInfo, documentsProvider, idProvider, crossSheetConnector);
                    CheckIfIsPartOfBlankets(netItem, crossSheetConnector.Location);
                    break;
                case SheetEntry sheetEntry when objectInfo is SheetEntryInfo sheetEntryInfo:
                    // The electrical type comes from the entry's IO type and whether a harness
                    // type is defined; sheet entries get no blanket check.
                    netItem = new NetItemSheetEntryAdapter(objectInfo.Id, hierarchyPath, sheetEntryInfo, documentsProvider, idProvider,
                        SchematicUtils.ConvertToPinElectrical(sheetEntry.SchData.GetIOType(), sheetEntry.IsHarnessTypeDefined()), sheetEntry);
                    break;
                case HarnessEntry harnessEntry:
                    // A harness entry always counts as harness-typed with the default IO type, and
                    // gets no blanket check.
                    netItem = new NetItemHarnessEntryAdapter(objectInfo.Id, hierarchyPath, objectInfo, documentsProvider, idProvider,
                        harnessEntry, SchematicUtils.ConvertToPinElectrical(default, true));
                    break;
                case DirectiveObject directiveObject:
                    netItem = new NetItemDirectiveAdapter(objectInfo.Id, hierarchyPath, objectInfo, documentsProvider, idProvider, directiveObject);
                    CheckIfIsPartOfBlankets(netItem, directiveObject.Location);
                    break;
                // Any other object kind gives null, which the caller skips.
                default:
                    return null;
            }

            return netItem;
        }

        /// <summary>
        /// Creates the list on first use, so every key in the map has a list that is not null.
        /// </summary>
        private static IDMObjectsList GetList(Dictionary<HierarchyObjId, IDMObjectsList> lists, HierarchyObjId schematicHId)
        {
            if (!lists.TryGetValue(schematicHId, out var list))
            {
                lists.Add(schematicHId, list = new IDMObjectsList());
            }

            return list;
        }
    }
}
