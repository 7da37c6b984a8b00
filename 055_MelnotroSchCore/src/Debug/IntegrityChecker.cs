/*
 * Verifies that a SchematicData's object model is consistent and reports the first inconsistency
 * it finds. Check first compares unique IDs between the schematic, its core objects and their
 * SchData. It then walks the two-way ID links between blankets, connections, directive objects,
 * parts, sheet symbols, net labels, buses, bus entry endpoints and pins. Last, it rebuilds each
 * name-keyed collector index from the objects and compares it with the stored one. Each stage
 * returns at its first failure, so a result carries one message; failures are logged or thrown,
 * and a static set stops a repeated link or collector message from being reported twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Interfaces.Objects;
using NLog;

namespace Melnotro.Sch.Core.Debug
{
    /// <summary>
    /// Checks the one SchematicData given at construction. No per-check state is kept on the
    /// instance, so Check can be called again after edits and reads the current objects each time.
    /// The only state that lasts between calls is the static ReportedErrors set, which every
    /// instance shares.
    /// </summary>
    public class IntegrityChecker
    {
        /// <summary>
        /// The schematic under check. Every lookup below goes through it, including the collectors
        /// whose Occurrences are compared.
        /// </summary>
        private readonly SchematicData data;

        public IntegrityChecker(SchematicData data)
        {
            this.data = data;
        }

        #region Check

        /// <summary>
        /// Runs the ID checks and, only if they pass, the link and collector checks, returning the
        /// first failure or a success. onlyConnectivity stops after the link checks and skips the
        /// collector comparison. A failing result is logged at error level with the schematic's
        /// name, except in test mode, where an IntegrityCheckerException is thrown and nothing is
        /// returned.
        /// </summary>
        public IntegrityCheckerResult Check(bool onlyConnectivity = false)
        {
            var checkResult = CheckSchematicCollection();

            if (checkResult.Result)
            {
                // Only reached when the collection check passed, so one call yields at most one
                // failure message.
                checkResult = CheckConnectivityAndCollectors(onlyConnectivity);

                if (!checkResult.Result)
                {
                    // A link or collector failure whose exact message any instance has already
                    // reported is turned into a success result that still carries the message, so
                    // it is neither logged nor thrown again. Example: the same Blanket-Part
                    // mismatch found on two successive Check calls fails the first call and passes
                    // the second. Failures from CheckSchematicCollection never pass through this
                    // set and are reported every time.
                    if (ReportedErrors.Contains(checkResult.Message))
                    {
                        checkResult = new IntegrityCheckerResult(true, checkResult.Message);
                    }
                    else
                    {
                        // First time this message is seen: remember it and keep the failure so it
                        // is reported below.
                        ReportedErrors.Add(checkResult.Message);
                    }
                }
            }

            if (!checkResult.Result)
            {
                var exceptionMessage = "Validation of " + data.GetName() + "'s ModelBuilder: " + checkResult.Message;

                // In test mode the failure surfaces as an exception, so the log line below is only
                // written outside test mode.
                if (DebugAdapter.Instance.TestMode)
                {
                    throw new IntegrityCheckerException(exceptionMessage);
                }
                Logger.Error(exceptionMessage);
            }

            return checkResult;
        }

        /// <summary>
        /// Checks identity consistency: the schematic's ID against its SchData, each core object
        /// against its SchData, each child of a complex object against the schematic's registry,
        /// and the Sheet Number parameter. Returns at the first mismatch with a message that names
        /// both sides.
        /// </summary>
        private IntegrityCheckerResult CheckSchematicCollection()
        {
            if (!data.GetUniqueId().Equals(data.SchData.GetUniqueId()))
            {
                return new IntegrityCheckerResult(false, "There is a mismatch between ID of SchematicData and UniqueID of its SchData (" + data.GetUniqueId() + " <> " + data.SchData.GetUniqueId() + ")");
            }

            foreach(var coreObject in data.GetCoreObjects())
            {
                if(coreObject is IHasSchData schDataOwner)
                {
                    var schDataGraphicalObject = schDataOwner.GetSchData();
                    // Objects whose SchData is null are skipped, not failed; only a SchData that
                    // is present must share the owner's unique ID.
                    if(schDataGraphicalObject != null && !coreObject.GetUniqueId().Equals(schDataGraphicalObject.GetUniqueId()))
                    {
                        return new IntegrityCheckerResult(false, "There is a mismatch between ID of " + coreObject.GetType().Name + " and UniqueID of its SchData (" + coreObject.GetUniqueId() + " <> " + schDataGraphicalObject.GetUniqueId() + ")");
                    }
                }
                if(coreObject is IComplexObject<CoreObject> complexObject)
                {
                    foreach(var child in complexObject.GetObjects())
                    {
                        // The child must match the object that data returns for child.Id. A child
                        // missing from the registry, or a different object registered under its
                        // Id, fails here.
                        if(data.GetCoreObject(child.Id) != child)
                        {
                            return new IntegrityCheckerResult(false, $"Different objects for ID={child.Id} ({child.GetType().Name} of {complexObject.GetType().Name})");
                        }
                    }
                }
            }

            // Two states pass: the sheet's SchData holds a Sheet Number parameter and data keeps
            // that same one, or the sheet holds none and data's parameter has an empty name. A
            // found parameter that differs from data's fails, and so does a missing one while
            // data's has a name.
            var schSheetNumPar = SchematicUtils.GetSheetNumberParameter(data.SchData);
            if((schSheetNumPar != null && schSheetNumPar != data.SheetNumberParameter.SchData) || (schSheetNumPar == null && data.SheetNumberParameter.SchData.GetName().Length != 0))
            {
                return new IntegrityCheckerResult(false, "Instance of the \"Sheet Number\" parameter kept in the SchematicData is different than the one kept in its ISchDataSheet.");
            }

            return new IntegrityCheckerResult(true);
        }

        /// <summary>
        /// Each relation is stored on both sides as ID lists, and each side is checked on its own:
        /// for every ID an object lists, the referenced object must exist and list the first object
        /// back. Example: a blanket listing connection C passes only if C exists and
        /// C.GetBlanketsIds contains the blanket; the same link is checked again from the
        /// connection's side further down. The first broken link ends the method with a message of
        /// the form Kind-Kind (id-id).
        /// </summary>
        private IntegrityCheckerResult CheckConnectivityAndCollectors(bool onlyConnectivity)
        {
            foreach(var blanket in data.GetBlankets())
            {
                foreach(var directiveObjectId in blanket.GetDirectiveObjectsIds())
                {
                    var directiveObject = data.GetObject<DirectiveObject>(directiveObjectId);
                    if(directiveObject == null || !directiveObject.GetBlanketsIds().Contains(blanket.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Blanket-DirectiveObject mismatch connection ({0}-{1})", blanket.Id, directiveObjectId));
                    }
                }
                foreach(var connectionId in blanket.GetConnectionsIds())
                {
                    var connection = data.GetObject<Connection>(connectionId);
                    if(connection == null || !connection.GetBlanketsIds().Contains(blanket.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Blanket-Connection mismatch connection ({0}-{1})", blanket.Id, connectionId));
                    }
                }
                foreach(var partId in blanket.GetPartsIds())
                {
                    var part = data.GetObject<Part>(partId);
                    if(part == null || !part.GetBlanketsIds().Contains(blanket.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Blanket-Part mismatch connection ({0}-{1})", blanket.Id, partId));
                    }
                }
                foreach(var sheetSymbolId in blanket.GetSheetSymbolsIds())
                {
                    var sheetSymbol = data.GetObject<SheetSymbol>(sheetSymbolId);
                    if(sheetSymbol == null || !sheetSymbol.GetBlanketsIds().Contains(blanket.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Blanket-SheetSymbol mismatch connection ({0}-{1})", blanket.Id, sheetSymbolId));
                    }
                }
            }

            // Buses and bus entry endpoints are linked both ways. Endpoints are fetched through
            // the core object lookup, as pins are below, while buses use GetObject.
            foreach(var bus in data.GetObjectsByType<Bus>())
            {
                foreach(var busEntryId in bus.GetBusEntryEndpointsIds())
                {
                    var busEntryEndpoint = data.GetCoreObject<BusEntryEndpoint>(busEntryId);

                    if(busEntryEndpoint == null || !busEntryEndpoint.GetBusesIds().Contains(bus.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Bus-BusEntryEndpoint mismatch connection ({0}-{1})", bus.Id, busEntryId));
                    }
                }
            }

            foreach(var busEntryEndpoint in data.GetCoreObjectsByType<BusEntryEndpoint>())
            {
                foreach(var busId in busEntryEndpoint.GetBusesIds())
                {
                    var bus = data.GetObject<Bus>(busId);
                    if(bus == null || !bus.GetBusEntryEndpointsIds().Contains(busEntryEndpoint.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("BusEntryEndpoint-Bus mismatch connection ({0}-{1})", busEntryEndpoint.Id, busId));
                    }
                }
            }

            foreach(var busEntry in data.GetObjectsByType<BusEntry>())
            {
                if(busEntry.AutoGenerated)
                {
                    if(!busEntry.GetEndpoint1().HasConnection(false) || !busEntry.GetEndpoint2().HasConnection(false))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Auto-generated BusEntry without Connections on both ends ({0})", busEntry.Id));
                    }
                }
            }

            foreach(var connection in data.GetObjectsByType<Connection>())
            {
                foreach(var directiveObjectId in connection.GetDirectiveObjectsIds())
                {
                    var directiveObject = data.GetObject<DirectiveObject>(directiveObjectId);
                    if(directiveObject == null || !directiveObject.GetConnectionsIds().Contains(connection.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Connection-DirectiveObject mismatch connection ({0}-{1})", connection.Id, directiveObjectId));
                    }
                }

                foreach(var blanketId in connection.GetBlanketsIds())
                {
                    var blanket = data.GetObject<Blanket>(blanketId);
                    if(blanket == null || !blanket.GetConnectionsIds().Contains(connection.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Connection-Blanket mismatch connection ({0}-{1})", connection.Id, blanketId));
                    }
                }

                foreach(var netLabelId in connection.GetNetLabelsIds())
                {
                    var netLabel = data.GetObject<NetLabel>(netLabelId);
                    if(netLabel == null || !netLabel.GetConnectionsIds().Contains(connection.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Connection-NetLabel mismatch connection ({0}-{1})", connection.Id, netLabelId));
                    }
                }

                // Only junctions that carry a pin are checked. The pin must exist as a core object
                // and report this connection as its connection ID.
                foreach(var junction in connection.GetJunctions().Where(x => x.HasPin()))
                {
                    var pinBase = data.GetCoreObject<PinBase>(junction.PinId);

                    if(pinBase == null || pinBase.GetConnectionId() != connection.Id)
                    {
                        return new IntegrityCheckerResult(false, string.Format("Connection-Pin mismatch connection ({0}-{1})", connection.Id, junction.PinId));
                    }
                }

                // A connection of the IConnectionEmpty kind must still anchor something: at least
                // one pin junction, net label or directive object. With none of the three it
                // fails.
                if(connection is IConnectionEmpty)
                {
                    if(connection.GetJunctions().Count(x => x.HasPin()) == 0 && connection.GetNetLabelsIds().Count == 0 && connection.GetDirectiveObjectsIds().Count == 0)
                    {
                        return new IntegrityCheckerResult(false, string.Format("Empty Connection without any Pin and without NetLabel/DirectiveObject ({0})", connection.Id));
                    }
                }
            }

            // Repeats the connection and blanket links from the directive object's side, so a list
            // filled on only one end is caught from either direction.
            foreach(var directiveObject in data.GetObjectsByType<DirectiveObject>())
            {
                foreach(var connectionId in directiveObject.GetConnectionsIds())
                {
                    var connection = data.GetObject<Connection>(connectionId);
                    if(connection == null || !connection.GetDirectiveObjectsIds().Contains(directiveObject.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("DirectiveObject-Connection mismatch connection ({0}-{1})", directiveObject.Id, connectionId));
                    }
                }

                foreach(var blanketId in directiveObject.GetBlanketsIds())
                {
                    var blanket = data.GetObject<Blanket>(blanketId);
                    if(blanket == null || !blanket.GetDirectiveObjectsIds().Contains(directiveObject.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("DirectiveObject-Blanket mismatch connection ({0}-{1})", directiveObject.Id, blanketId));
                    }
                }
            }

            foreach(var netLabel in data.GetObjectsByType<NetLabel>())
            {
                foreach(var connectionId in netLabel.GetConnectionsIds())
                {
                    var connection = data.GetObject<Connection>(connectionId);
                    if(connection == null || !connection.GetNetLabelsIds().Contains(netLabel.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("NetLabel-Connection mismatch connection ({0}-{1})", netLabel.Id, connectionId));
                    }
                }
            }

            foreach(var part in data.GetObjectsByType<Part>())
            {
                foreach(var blanketId in part.GetBlanketsIds())
                {
                    var blanket = data.GetObject<Blanket>(blanketId);
                    if(blanket == null || !blanket.GetPartsIds().Contains(part.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("Part-Blanket mismatch connection ({0}-{1})", part.Id, blanketId));
                    }
                }
            }

            // Reverse of the junction check above: every pin that reports a connection must be
            // referenced by some junction of that connection, matched by PinId. A connection with
            // no junctions fails here, because All over an empty sequence is true.
            foreach(var pinWithConnectionId in data.GetCoreObjectsByType<PinBase>().Where(x => x.HasConnection()))
            {
                var connection = data.GetObject<Connection>(pinWithConnectionId.GetConnectionId());
                if(connection == null || connection.GetJunctions().All(x => x.PinId != pinWithConnectionId.Id))
                {
                    return new IntegrityCheckerResult(false, string.Format("Pin-Connection mismatch connection ({0}-{1})", pinWithConnectionId.Id, pinWithConnectionId.GetConnectionId()));
                }
            }

            foreach(var sheetSymbol in data.GetObjectsByType<SheetSymbol>())
            {
                foreach(var blanketId in sheetSymbol.GetBlanketsIds())
                {
                    var blanket = data.GetObject<Blanket>(blanketId);
                    if(blanket == null || !blanket.GetSheetSymbolsIds().Contains(sheetSymbol.Id))
                    {
                        return new IntegrityCheckerResult(false, string.Format("SheetSymbol-Blanket mismatch connection ({0}-{1})", sheetSymbol.Id, blanketId));
                    }
                }
            }

            // Connectivity-only callers stop here, and the collector comparisons below are skipped
            // entirely.
            if(onlyConnectivity)
            {
                return new IntegrityCheckerResult(true);
            }

            // Debug Collectors

            var netLabelsCollectorDictionary = data.GetNetLabelsCollector().Occurrences;
            // Each collector is rebuilt as a map from name to a list of object IDs, using
            // case-insensitive keys so names that differ only in case share one entry. The rebuilt
            // map is then compared with the stored Occurrences by AreDictionariesTheSame.
            var netLabelsCollectorDictionaryFromData = new Dictionary<string, List<Layer2Id>>(StringComparer.OrdinalIgnoreCase);
            foreach(var netLabel in data.GetObjectsByType<NetLabel>())
            {
                if(!netLabelsCollectorDictionaryFromData.TryGetValue(netLabel.Text, out var netLabelsWithSameName))
                {
                    netLabelsCollectorDictionaryFromData.Add(netLabel.Text, netLabelsWithSameName = new List<Layer2Id>());
                }
                netLabelsWithSameName.Add(netLabel.Id);
                // A label whose Signals value is a bus label is also listed under each single
                // signal name it gives, besides its full text. Example: a label with signals A and
                // B lands under its text, under A and under B, with its ID in all three lists.
                if(netLabel.Signals.Value.IsBusSignalsLabel())
                {
                    foreach(var s in netLabel.Signals.Value.GetSignals())
                    {
                        if(!netLabelsCollectorDictionaryFromData.TryGetValue(s, out var netLabelsWithSameName2))
                        {
                            netLabelsCollectorDictionaryFromData.Add(s, netLabelsWithSameName2 = new List<Layer2Id>());
                        }
                        netLabelsWithSameName2.Add(netLabel.Id);
                    }
                }
            }
            if(!AreDictionariesTheSame(netLabelsCollectorDictionary, netLabelsCollectorDictionaryFromData, out var message))
            {
                return new IntegrityCheckerResult(false, "NetLabelsCollector is out of date (" + message + ")");
            }

            // Cross-sheet connectors are keyed by GetName rather than by text, with the same
            // expansion into signal names as net labels.
            var crossSheetConnectorsCollectorDictionary = data.GetCrossSheetConnectorsCollector().Occurrences;
            var crossSheetConnectorsCollectorDictionaryFromData = new Dictionary<string, List<Layer2Id>>(StringComparer.OrdinalIgnoreCase);
            foreach(var crossSheetConnector in data.GetObjectsByType<CrossSheetConnector>())
            {
                if(!crossSheetConnectorsCollectorDictionaryFromData.TryGetValue(crossSheetConnector.GetName(), out var crossSheetConnectorWithSameName))
                {
                    crossSheetConnectorsCollectorDictionaryFromData.Add(crossSheetConnector.GetName(), crossSheetConnectorWithSameName = new List<Layer2Id>());
                }
                crossSheetConnectorWithSameName.Add(crossSheetConnector.Id);
                if(crossSheetConnector.Signals.Value.IsBusSignalsLabel())
                {
                    foreach(var s in crossSheetConnector.Signals.Value.GetSignals())
                    {
                        if(!crossSheetConnectorsCollectorDictionaryFromData.TryGetValue(s, out var crossSheetConnectorWithSameName2))
                        {
                            crossSheetConnectorsCollectorDictionaryFromData.Add(s, crossSheetConnectorWithSameName2 = new List<Layer2Id>());
                        }
                        crossSheetConnectorWithSameName2.Add(crossSheetConnector.Id);
                    }
                }
            }
            if(!AreDictionariesTheSame(crossSheetConnectorsCollectorDictionary, crossSheetConnectorsCollectorDictionaryFromData, out message))
            {
                return new IntegrityCheckerResult(false, "CrossSheetConnectorsCollector is out of date (" + message + ")");
            }

            // Ports are keyed by GetName and expanded into their bus signal names in the same way.
            var portsCollectorDictionary = data.GetPortsCollector().Occurrences;
            var portsCollectorDictionaryFromData = new Dictionary<string, List<Layer2Id>>(StringComparer.OrdinalIgnoreCase);
            foreach(var port in data.GetObjectsByType<Port>())
            {
                if(!portsCollectorDictionaryFromData.TryGetValue(port.GetName(), out var portWithSameName))
                {
                    portsCollectorDictionaryFromData.Add(port.GetName(), portWithSameName = new List<Layer2Id>());
                }
                portWithSameName.Add(port.Id);
                if(port.Signals.Value.IsBusSignalsLabel())
                {
                    foreach(var s in port.Signals.Value.GetSignals())
                    {
                        if(!portsCollectorDictionaryFromData.TryGetValue(s, out var portWithSameName2))
                        {
                            portsCollectorDictionaryFromData.Add(s, portWithSameName2 = new List<Layer2Id>());
                        }
                        portWithSameName2.Add(port.Id);
                    }
                }
            }
            if(!AreDictionariesTheSame(portsCollectorDictionary, portsCollectorDictionaryFromData, out message))
            {
                return new IntegrityCheckerResult(false, "PortsCollector is out of date (" + message + ")");
            }

            var powerObjectsCollectorDictionary = data.GetPowerObjectsCollector().Occurrences;
            var powerObjectsCollectorDictionaryFromData = new Dictionary<string, List<Layer2Id>>(StringComparer.OrdinalIgnoreCase);
            // Power objects are keyed by name only; no signal expansion applies to them.
            foreach(var powerObject in data.GetObjectsByType<PowerObject>())
            {
                if(!powerObjectsCollectorDictionaryFromData.TryGetValue(powerObject.GetName(), out var powerObjectWithSameName))
                {
                    powerObjectsCollectorDictionaryFromData.Add(powerObject.GetName(), powerObjectWithSameName = new List<Layer2Id>());
                }
                powerObjectWithSameName.Add(powerObject.Id);
            }
            if(!AreDictionariesTheSame(powerObjectsCollectorDictionary, powerObjectsCollectorDictionaryFromData, out message))
            {
                return new IntegrityCheckerResult(false, "PowerObjectsCollector is out of date (" + message + ")");
            }

            var hiddenPinsCollectorDictionary = data.GetHiddenPinsCollector().Occurrences;
            var hiddenPinsCollectorDictionaryFromData = new Dictionary<string, List<Layer2Id>>(StringComparer.OrdinalIgnoreCase);
            foreach(var hiddenPin in data.GetCoreObjectsByType<HiddenPin>())
            {
                // Hidden pins with an empty hidden net name are left out. If the stored collector
                // holds them, the empty key shows up as an additional key.
                if(hiddenPin.GetHiddenNetName().Length > 0)
                {
                    if(!hiddenPinsCollectorDictionaryFromData.TryGetValue(hiddenPin.GetHiddenNetName(), out var hiddenPinWithSameNetName))
                    {
                        hiddenPinsCollectorDictionaryFromData.Add(hiddenPin.GetHiddenNetName(), hiddenPinWithSameNetName = new List<Layer2Id>());
                    }
                    hiddenPinWithSameNetName.Add(hiddenPin.Id);
                }
            }
            if(!AreDictionariesTheSame(hiddenPinsCollectorDictionary, hiddenPinsCollectorDictionaryFromData, out message))
            {
                return new IntegrityCheckerResult(false, "HiddenPinsCollector is out of date (" + message + ")");
            }

            return new IntegrityCheckerResult(true);
        }

        /// <summary>
        /// Compares a stored index (dictionary1) with a freshly rebuilt one (dictionary2) and
        /// describes the first difference. The tests run in this order: keys only in the stored
        /// index, keys only in the rebuilt one, then for each key the IDs only in the stored list
        /// and the IDs only in the rebuilt list. Returns true with an empty message when nothing
        /// differs.
        /// </summary>
        private bool AreDictionariesTheSame(IReadOnlyDictionary<string, List<Layer2Id>> dictionary1, IReadOnlyDictionary<string, List<Layer2Id>> dictionary2, out string resMessage)
        {
            resMessage = string.Empty;

            // Keys are compared ignoring case, matching the comparer of the rebuilt dictionaries.
            // "Additional" means present in the stored collector but not derivable from the
            // objects; "missing" means the reverse.
            var additionalKeys = dictionary1.Keys.Except(dictionary2.Keys, StringComparer.OrdinalIgnoreCase).ToList();
            if(additionalKeys.Any())
            {
                resMessage = "additional keys: ";
                for(var i = 0; i < additionalKeys.Count; i++)
                {
                    resMessage += additionalKeys[i];
                    if(i != additionalKeys.Count - 1)
                    {
                        resMessage += ", ";
                    }
                }
                return false;
            }

            var missingKeys = dictionary2.Keys.Except(dictionary1.Keys, StringComparer.OrdinalIgnoreCase).ToList();
            if(missingKeys.Any())
            {
                resMessage = "missing keys: ";
                for(var i = 0; i < missingKeys.Count; i++)
                {
                    resMessage += missingKeys[i];
                    if(i != missingKeys.Count - 1)
                    {
                        resMessage += ", ";
                    }
                }
                return false;
            }

            foreach(var key in dictionary1.Keys)
            {
                var value1 = dictionary1[key];
                // This lookup finds its key: every dictionary1 key was just shown to exist in
                // dictionary2 ignoring case, and every dictionary2 passed in this class is built
                // with OrdinalIgnoreCase.
                var value2 = dictionary2[key];

                // Except compares the lists as sets, so order and repeated IDs are ignored.
                // Example: stored [a, b, b] against rebuilt [b, a] passes, while stored [a, b]
                // against rebuilt [a] reports an additional occurrence b for that key.
                var additionalOccurrences = value1.Except(value2).ToList();
                if(additionalOccurrences.Any())
                {
                    resMessage = "additional occurrences of \"" + key + "\": ";
                    for(var i = 0; i < additionalOccurrences.Count; i++)
                    {
                        resMessage += additionalOccurrences[i];
                        if(i != additionalOccurrences.Count - 1)
                        {
                            resMessage += ", ";
                        }
                    }
                    return false;
                }

                var missingOccurrences = value2.Except(value1).ToList();
                if(missingOccurrences.Any())
                {
                    resMessage = "missing occurrences of \"" + key + "\": ";
                    for(var i = 0; i < missingOccurrences.Count; i++)
                    {
                        resMessage += missingOccurrences[i];
                        if(i != missingOccurrences.Count - 1)
                        {
                            resMessage += ", ";
                        }
                    }
                    return false;
                }
            }

            return true;
        }
        #endregion

		#region Fields

		/// <summary>
		/// NLog logger for this class, written to only when a check fails outside test mode.
		/// </summary>
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Static, so it spans every IntegrityChecker in the process. It only grows, and once a
		/// message is recorded here the link and collector checks never report it again.
		/// </summary>
		private static readonly HashSet<string> ReportedErrors = new HashSet<string>();
		#endregion
	}
}
