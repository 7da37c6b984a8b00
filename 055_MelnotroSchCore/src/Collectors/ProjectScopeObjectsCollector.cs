/*
 * Project-wide index that answers where a given name occurs across all sheets. For each object
 * kind it maps a name to the sheets that have it, and each sheet is represented by its own
 * collector. A query looks the name up, keeps the sheets that pass the caller's predicate, and
 * reads the document ids from that sheet collector's Occurrences. Sheet collectors call the
 * per-name Add and Remove methods as single objects change, while AddedSchematic and
 * RemovedSchematic register or withdraw a whole sheet using the names its collectors already hold.
 * Net label bus formats and port or connector bus prefixes are indexed in separate maps.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using JetBrains.Annotations;
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Collectors
{
    public class ProjectScopeObjectsCollector : IProjectScopeObjectsCollector
    {
        /// <summary>
        /// Maps a net label text to the sheets that have it, keyed by sheet id. Name lookup ignores
        /// case.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> netLabelCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps a bus format to the set of sheets with a net label in that format. No comparer is
        /// given, so keys use the default equality of BusSignals. An entry exists only while its
        /// set is non-empty.
        /// </summary>
        private readonly Dictionary<BusSignals, HashSet<Layer2Id>> netLabelBusFormatCollectors = new Dictionary<BusSignals, HashSet<Layer2Id>>();

        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> crossSheetNameCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps a bus prefix to the sheets that have cross-sheet connectors with that prefix. The
        /// names themselves are read later from each sheet's collector.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> busPrefixToCrossSheetNameCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> portNameCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The same kind of prefix map as above, but for ports.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> busPrefixToPortNameCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> powerObjectNameCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, Dictionary<Layer2Id, BaseCollector>> hiddenPinsCollectors =
            new Dictionary<string, Dictionary<Layer2Id, BaseCollector>>(StringComparer.OrdinalIgnoreCase);

        #region AddInternalCollector

        /// <summary>
        /// Each sheet can be listed once per name: Dictionary.Add throws ArgumentException if the
        /// same sheet id is already registered under this text.
        /// </summary>
        private void AddCollector(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, string text, BaseCollector collector)
        {
            if(!collectorMap.TryGetValue(text, out var collectors))
            {
                collectorMap.Add(text, collectors = new Dictionary<Layer2Id, BaseCollector>());
            }
            collectors.Add(collector.SchematicId, collector);
        }

        /// <summary>
        /// Nothing happens for unknown text. The text key stays even when its inner map becomes
        /// empty, and lookups on it then yield nothing.
        /// </summary>
        private void RemoveCollector(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, string text, BaseCollector collector)
        {
            if(collectorMap.TryGetValue(text, out var collectors))
            {
                collectors.Remove(collector.SchematicId);
            }
        }

        /// <summary>
        /// Runs lazily, so the maps are read as the result is enumerated, not when the method is
        /// called. Example: text "VCC" is registered by sheets S1 and S2, the predicate accepts
        /// only S1, and S1's collector lists documents D1 and D2 under it. The result is (D1, S1)
        /// and (D2, S1). A sheet whose collector no longer lists the text is skipped.
        /// </summary>
        private IEnumerable<(Layer2Id docId, Layer2Id schId)> GetOccurrences(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, string text, Func<Layer2Id, bool> schPredicate)
        {
            if(collectorMap.TryGetValue(text, out var schematics))
            {
                foreach(var pair in schematics)
                {
                    var schematicId = pair.Key;
                    if(schPredicate(schematicId) && pair.Value.Occurrences.TryGetValue(text, out var documents))
                    {
                        foreach(var docId in documents)
                        {
                            yield return (docId, schematicId);
                        }
                    }
                }
            }
        }
        #endregion

        #region Net label
        public void AddCollector(string text, NetLabelsCollector collector)
        {
            // Besides the name, every bus format this collector currently records is added again.
            // HashSet.Add ignores a sheet that is already present, so the repeats do no harm.
            AddCollector(netLabelCollectors, text, collector);
            AddNetLabelBusCollector(collector);
        }

        private void AddNetLabelBusCollector(NetLabelsCollector collector)
        {
            Layer2Id schematicId = collector.SchematicId;
            foreach(var pair in collector.GetNetLabelsBusFormat())
            {
                if(!netLabelBusFormatCollectors.TryGetValue(pair.Value, out var schIds))
                {
                    netLabelBusFormatCollectors.Add(pair.Value, schIds = new HashSet<Layer2Id>());
                }
                schIds.Add(schematicId);
            }
        }

        /// <summary>
        /// Removing a name removes this sheet only from the bus formats written with that name.
        /// </summary>
        public void RemoveCollector(string text, NetLabelsCollector collector)
        {
            RemoveCollector(netLabelCollectors, text, collector);
            // Bus formats are keyed by their text, ignoring case.
            RemoveNetLabelBusCollector(BusSignals.CreateFromNonBusLabel(text), collector.SchematicId);
        }

        /// <summary>
        /// Used when a whole sheet goes away: withdraws the sheet from every bus format its
        /// collector records.
        /// </summary>
        private void RemoveNetLabelBusCollector(NetLabelsCollector collector)
        {
            Layer2Id schematicId = collector.SchematicId;
            foreach(var pair in collector.GetNetLabelsBusFormat())
            {
                RemoveNetLabelBusCollector(pair.Value, schematicId);
            }
        }

        private void RemoveNetLabelBusCollector(BusSignals busFormat, Layer2Id schematicId)
        {
            if(netLabelBusFormatCollectors.TryGetValue(busFormat, out var schIds))
            {
                schIds.Remove(schematicId);
                // Empty sets are dropped, so GetBusLabelOccurrences stops reporting a format that
                // no sheet uses any more.
                if(schIds.Count == 0)
                {
                    netLabelBusFormatCollectors.Remove(busFormat);
                }
            }
        }

        public IEnumerable<(Layer2Id docId, Layer2Id schId)> GetNetLabelOccurrences(string text, Func<Layer2Id, bool> schPredicate)
        {
            return GetOccurrences(netLabelCollectors, text, schPredicate);
        }

        /// <summary>
        /// Checks every indexed bus format across the project, with no sheet filter. It lazily
        /// yields the raw text of each format whose prefix ConnectionUtils.AreBusPrefixesCompatible
        /// accepts, and each distinct format key is yielded at most once.
        /// </summary>
        public IEnumerable<string> GetBusLabelOccurrences(string busPrefix)
        {
            foreach(var pair in netLabelBusFormatCollectors)
            {
                if(ConnectionUtils.AreBusPrefixesCompatible(busPrefix, pair.Key.BusPrefix))
                {
                    yield return pair.Key.RawText;
                }
            }
        }
        #endregion

        #region Port relatives
        /// <summary>
        /// Registers the sheet under every text its collector currently holds in Occurrences.
        /// </summary>
        private void AddCollector(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, BaseCollector collector)
        {
            foreach(var text in collector.Occurrences.Keys)
            {
                AddCollector(collectorMap, text, collector);
            }
        }

        private void AddCollectorByBusPrefix(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, PortRelativesBaseCollector collector)
        {
            foreach(var busPrefix in collector.GetBusPrefixes())
            {
                AddCollector(collectorMap, busPrefix, collector);
            }
        }

        public void AddCollector(string text, PortRelativesBaseCollector collector)
        {
            // AddCollector here binds to the private three-argument overload that matches the
            // delegate type, so the name goes into whichever map ProcessCollector picks.
            ProcessCollector(text, collector, AddCollector);
        }

        public void RemoveCollector(string text, PortRelativesBaseCollector collector)
        {
            ProcessCollector(text, collector, RemoveCollector);
        }

        private void ProcessCollector(string text, PortRelativesBaseCollector collector, [NotNull, InstantHandle] Action<Dictionary<string, Dictionary<Layer2Id, BaseCollector>>, string, BaseCollector> action)
        {
            // Dispatches on the collector's runtime type. Cross-sheet connector collectors go to
            // the cross-sheet map and port collectors to the port map; any other subclass throws
            // ArgumentOutOfRangeException.
            switch(collector)
            {
                case CrossSheetConnectorsCollector _:
                    action(crossSheetNameCollectors, text, collector);
                    break;

                case PortsCollector _:
                    action(portNameCollectors, text, collector);
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Unhandled {nameof(PortRelativesBaseCollector)}: {collector.GetType().Name}.");
            }
        }

        public IEnumerable<(Layer2Id docId, Layer2Id schId)> GetCrossSheetOccurrences(string text, Func<Layer2Id, bool> schPredicate)
        {
            return GetOccurrences(crossSheetNameCollectors, text, schPredicate);
        }

        public IEnumerable<(Layer2Id docId, Layer2Id schId)> GetPortOccurrences(string text, Func<Layer2Id, bool> schPredicate)
        {
            return GetOccurrences(portNameCollectors, text, schPredicate);
        }

        public void AddCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector)
        {
            ProcessCollectorByBusPrefix(busPrefix, collector, AddCollector);
        }

        public void RemoveCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector)
        {
            ProcessCollectorByBusPrefix(busPrefix, collector, RemoveCollector);
        }

        private void ProcessCollectorByBusPrefix(string busPrefix, PortRelativesBaseCollector collector, [NotNull, InstantHandle] Action<Dictionary<string, Dictionary<Layer2Id, BaseCollector>>, string, BaseCollector> action)
        {
            // Same dispatch as ProcessCollector, but into the bus-prefix maps.
            switch(collector)
            {
                case CrossSheetConnectorsCollector _:
                    action(busPrefixToCrossSheetNameCollectors, busPrefix, collector);
                    break;

                case PortsCollector _:
                    action(busPrefixToPortNameCollectors, busPrefix, collector);
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Unhandled {nameof(PortRelativesBaseCollector)}: {collector.GetType().Name}.");
            }
        }

        public IEnumerable<string> GetCrossSheetsNamesByBusPrefix(string busPrefix, Func<Layer2Id, bool> schPredicate, string crossSheetNameToIgnore)
        {
            return GetPortRelativesNamesByBusPrefix(busPrefixToCrossSheetNameCollectors, busPrefix, schPredicate, crossSheetNameToIgnore);
        }

        public IEnumerable<string> GetPortsNamesByBusPrefix(string busPrefix, Func<Layer2Id, bool> schPredicate, string portNameToIgnore)
        {
            return GetPortRelativesNamesByBusPrefix(busPrefixToPortNameCollectors, busPrefix, schPredicate, portNameToIgnore);
        }

        /// <summary>
        /// Lazily yields every name that each sheet passing the predicate groups under the prefix.
        /// The cast holds because these maps are only filled through methods that take a
        /// PortRelativesBaseCollector.
        /// </summary>
        private IEnumerable<string> GetPortRelativesNamesByBusPrefix(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> busPrefixToPortRelativeNameCollectors, string busPrefix, Func<Layer2Id, bool> schPredicate, string portRelativeNameToIgnore)
        {
            if(busPrefixToPortRelativeNameCollectors.TryGetValue(busPrefix, out var schematics))
            {
                foreach(var pair in schematics)
                {
                    var schId = pair.Key;
                    if(schPredicate(schId))
                    {
                        var collector = (PortRelativesBaseCollector)pair.Value;
                        foreach(var portRelativeName in collector.GetPortRelativesNamesByBusPrefix(busPrefix))
                        {
                            // This exclusion uses case-sensitive ordinal comparison, unlike the
                            // maps. A name that differs only in case is still yielded, and a null
                            // name to ignore excludes nothing.
                            if(!portRelativeName.Equals(portRelativeNameToIgnore))
                            {
                                yield return portRelativeName;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region PowerObject
        public void AddCollector(string text, PowerObjectsCollector collector)
        {
            // Power objects have no bus handling, so only the name map is touched.
            AddCollector(powerObjectNameCollectors, text, collector);
        }

        public void RemoveCollector(string text, PowerObjectsCollector collector)
        {
            RemoveCollector(powerObjectNameCollectors, text, collector);
        }

        public IEnumerable<(Layer2Id docId, Layer2Id schId)> GetPowerObjectOccurrences(string text, Func<Layer2Id, bool> schPredicate)
        {
            return GetOccurrences(powerObjectNameCollectors, text, schPredicate);
        }
        #endregion

        #region HiddentPins
        public void AddCollector(string text, HiddenPinsCollector collector)
        {
            AddCollector(hiddenPinsCollectors, text, collector);
        }

        public void RemoveCollector(string text, HiddenPinsCollector collector)
        {
            RemoveCollector(hiddenPinsCollectors, text, collector);
        }

        public IEnumerable<(Layer2Id docId, Layer2Id schId)> GetHiddenPinOccurrences(string text, Func<Layer2Id, bool> schPredicate)
        {
            return GetOccurrences(hiddenPinsCollectors, text, schPredicate);
        }
        #endregion

        #region Schematic handling
        /// <summary>
        /// Registers a whole sheet using the names, bus formats and bus prefixes its five
        /// collectors hold at this moment. The helpers use Dictionary.Add, so registering a sheet
        /// that is already listed under one of those names throws.
        /// </summary>
        public void AddedSchematic(SchematicData schematic)
        {
            #region NetLabels
            var netLabelsCollector = schematic.GetNetLabelsCollector();
            AddCollector(netLabelCollectors, netLabelsCollector);
            AddNetLabelBusCollector(netLabelsCollector);
            #endregion

            #region Cross sheet connector
            var crossSheetCollectors = schematic.GetCrossSheetConnectorsCollector();
            AddCollector(crossSheetNameCollectors, crossSheetCollectors);
            AddCollectorByBusPrefix(busPrefixToCrossSheetNameCollectors, crossSheetCollectors);
            #endregion

            #region Port
            var portsCollector = schematic.GetPortsCollector();
            AddCollector(portNameCollectors, portsCollector);
            AddCollectorByBusPrefix(busPrefixToPortNameCollectors, portsCollector);
            #endregion

            #region PowerObject
            var powerObjectsCollector = schematic.GetPowerObjectsCollector();
            AddCollector(powerObjectNameCollectors, powerObjectsCollector);
            #endregion

            #region HiddentPins
            var hiddentPinsCollector = schematic.GetHiddenPinsCollector();
            AddCollector(hiddenPinsCollectors, hiddentPinsCollector);
            #endregion

        }

        /// <summary>
        /// Mirrors AddedSchematic: withdraws the sheet under the names, bus formats and prefixes
        /// its collectors hold now. Names registered earlier that the collectors no longer list are
        /// not touched.
        /// </summary>
        public void RemovedSchematic(SchematicData schematic)
        {
            #region NetLabels
            var netLabelsCollector = schematic.GetNetLabelsCollector();
            RemoveCollector(netLabelCollectors, netLabelsCollector);
            RemoveNetLabelBusCollector(netLabelsCollector);
            #endregion

            #region Cross sheet connector
            var crossSheetCollectors = schematic.GetCrossSheetConnectorsCollector();
            RemoveCollector(crossSheetNameCollectors, crossSheetCollectors);
            RemoveCollectorByBusPrefix(busPrefixToCrossSheetNameCollectors, crossSheetCollectors);
            #endregion

            #region Port
            var portsCollector = schematic.GetPortsCollector();
            RemoveCollector(portNameCollectors, portsCollector);
            RemoveCollectorByBusPrefix(busPrefixToPortNameCollectors, portsCollector);
            #endregion

            #region PowerObject
            var powerObjectsCollector = schematic.GetPowerObjectsCollector();
            RemoveCollector(powerObjectNameCollectors, powerObjectsCollector);
            #endregion

            #region HiddentPins
            var hiddentPinsCollector = schematic.GetHiddenPinsCollector();
            RemoveCollector(hiddenPinsCollectors, hiddentPinsCollector);
            #endregion
        }

        /// <summary>
        /// Visits each name in Occurrences. The three-argument overload leaves any emptied inner
        /// maps in place.
        /// </summary>
        private void RemoveCollector(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, BaseCollector collector)
        {
            foreach(var text in collector.Occurrences.Keys)
            {
                RemoveCollector(collectorMap, text, collector);
            }
        }

        private void RemoveCollectorByBusPrefix(Dictionary<string, Dictionary<Layer2Id, BaseCollector>> collectorMap, PortRelativesBaseCollector collector)
        {
            foreach(var busPrefix in collector.GetBusPrefixes())
            {
                RemoveCollector(collectorMap, busPrefix, collector);
            }
        }
        #endregion
    }
}
