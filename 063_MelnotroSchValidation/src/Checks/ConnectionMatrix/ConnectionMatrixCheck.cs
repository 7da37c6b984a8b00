/*
 * Checks each signal of a compiled project against the ERC connection matrix from the project
 * options. Visit caches the matrix, the hierarchy-mode flag and the codes whose self-pairing is
 * reported, and the per-signal visits depend on those fields, so Visit must run before them. Each
 * signal check refills the shared connectionCodeToObjects map from the signal's pins and objects.
 * It then reports lone unconnected items, flagged pairs of different codes, and repeated codes.
 * Pins are judged on local signals and sheet entries on global ones, while the hierarchy mode
 * decides where ports are judged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using Melnotro.Sch.Base;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.ProjectUtils;
using TPinElectrical = Rt_Schematic.TPinElectrical;
using Melnotro.Sch.Data.Project.Interfaces;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.ConnectionMatrix
{
    public class ConnectionMatrixCheck : ProjectViolationCheck
    {
        /// <summary>
        /// Read from the project options in Visit. ErrorLevel(a, b) gives the report level for two
        /// codes on one net, and pairing a code with eConn_NetLabel gives the level used for an
        /// item left on its own.
        /// </summary>
        private IERCConnectionMatrix ercConnectionMatrix;
        /// <summary>
        /// True when compiledData.HierarchyMode is one of the hierarchical scopes; both
        /// ShouldBeCheckedInThisContext overloads use it to move port checks from local to global
        /// signals.
        /// </summary>
        private bool isOneOfHierarchicalScopes;

        /// <summary>
        /// Codes whose diagonal matrix entry (the code against itself) reports something. It is
        /// filled in Visit and read by CheckMultipleSameConnectionCodeOnNet.
        /// </summary>
        private readonly List<TConnectionCode> sameConnectionCodesToReport = new List<TConnectionCode>();
        /// <summary>
        /// Groups the collected net items of the signal under check by connection code. It is
        /// cleared at the start of every signal check and read by the checks that follow
        /// collection, so those checks must run after CollectNetItemsFromSignal.
        /// </summary>
        private readonly Dictionary<TConnectionCode, List<CoreObject>> connectionCodeToObjects = new Dictionary<TConnectionCode, List<CoreObject>>();

        public ConnectionMatrixCheck()
            : base(TErrorKind.UnconnectedLine, TErrorKind.DIFFERENT_CONNECTIONS_ON_NET, TErrorKind.MULTIPLE_CONNECTIONS_ON_NET)
        {
        }

        public override void Visit(ProjectData project, CompiledData compiledData)
        {
            base.Visit(project, compiledData);

            ercConnectionMatrix = compiledData.ProjectOptions.ERCConnectionMatrix;
            isOneOfHierarchicalScopes = compiledData.HierarchyMode.IsOneOfHierarchicalScopes();

            // eConn_NetLabel is excluded because it also stands for objects that have no code, and
            // such objects are never collected.
            foreach (var connectionCode in WorkspaceConsts.ConnectionCodeSet)
            {
                if (connectionCode != TConnectionCode.eConn_NetLabel &&
                    ercConnectionMatrix.ErrorLevel(connectionCode, connectionCode) != TErrorLevel.NoReport)
                {
                    sameConnectionCodesToReport.Add(connectionCode);
                }
            }
        }

        public override void VisitSignal(SignalInfo signal)
        {
            // For ordinary signals, sub-signal ids are resolved directly in the compiled data.
            Check(signal, CompiledData.GetSignal);
        }

        public override void VisitWideSignal(SignalInfo signal)
        {
            // For wide signals, sub-signal ids are resolved among the local signals of the wide
            // signal's child global signals; the result is null when nothing matches.
            Check(signal, id => GetLocalSubSignal(id, signal));
        }

        /// <summary>
        /// Checks the signal with itself as the no-ERC context. For a global signal it then checks
        /// each local signal with the outer signal as context, so the outer signal's no-ERC markers
        /// also cover its local signals.
        /// </summary>
        private void Check(SignalInfo signal, Func<Layer3Id, SignalInfo> localSubSignalsProvider) //Method which can handle both local and global signal infos without boxing
        {
            Check(signal, signal);

            if (signal is GlobalSignalInfo globalSignal)
            {
                foreach (var localSignal in globalSignal.LocalSignals)
                {
                    Check(localSignal, localSubSignalsProvider, signal);
                }
            }
        }

        /// <summary>
        /// Picks the matrix code by object type. Anything other than a pin, port or sheet entry
        /// maps to eConn_NetLabel, which the callers treat as having no code.
        /// </summary>
        private TConnectionCode GetConnectionCode(CoreObject coreObject)
        {
            switch (coreObject)
            {
                case Pin pin:
                    return GetConnectionCode(pin);

                case Port port:
                    return GetConnectionCode(port);

                case SheetEntry sheetEntry:
                    return GetConnectionCode(sheetEntry);
                
                default:
                    return TConnectionCode.eConn_NetLabel;
            }
        }

        /// <summary>
        /// Each known pin electrical type has its own pin code. An unrecognised type falls back to
        /// eConn_NetLabel, so the collector ignores that pin.
        /// </summary>
        private TConnectionCode GetConnectionCode(Pin pin)
        {
            switch (pin.SchData.GetElectrical())
            {
                case TPinElectrical.eElectricInput:
                    return TConnectionCode.eConn_PinIn;

                case TPinElectrical.eElectricIO:
                    return TConnectionCode.eConn_PinBidirectional;

                case TPinElectrical.eElectricOutput:
                    return TConnectionCode.eConn_PinOut;

                case TPinElectrical.eElectricOpenCollector:
                    return TConnectionCode.eConn_PinOpenCollector;

                case TPinElectrical.eElectricPassive:
                    return TConnectionCode.eConn_PinPassive;

                case TPinElectrical.eElectricHiZ:
                    return TConnectionCode.eConn_PinHiZ;

                case TPinElectrical.eElectricOpenEmitter:
                    return TConnectionCode.eConn_PinOpenEmitter;

                case TPinElectrical.eElectricPower:
                    return TConnectionCode.eConn_PinPower;

                default:
                    return TConnectionCode.eConn_NetLabel;
            }
        }

        private TConnectionCode GetConnectionCode(Port port)
        {
            // The port IO type is converted to a pin electrical type, and harness connection is
            // taken into account. Only input, IO and output have dedicated port codes; the other
            // five electrical types all become DX_UnspecifiedPort, so an open-collector port and a
            // power port share one code.
            switch (port.SchData.GetIOType().ConvertToPinElectrical(IsConnectedToHarness(port)))
            {
                case TPinElectrical.eElectricInput:
                    return TConnectionCode.eConn_PortIn;

                case TPinElectrical.eElectricIO:
                    return TConnectionCode.eConn_PortBidirectional;

                case TPinElectrical.eElectricOutput:
                    return TConnectionCode.eConn_PortOut;

                case TPinElectrical.eElectricOpenCollector:
                case TPinElectrical.eElectricPassive:
                case TPinElectrical.eElectricHiZ:
                case TPinElectrical.eElectricOpenEmitter:
                case TPinElectrical.eElectricPower:
                    return TConnectionCode.DX_UnspecifiedPort;

                default:
                    return TConnectionCode.eConn_NetLabel;
            }
        }

        private TConnectionCode GetConnectionCode(SheetEntry sheetEntry)
        {
            // Same mapping as for ports, with sheet-entry codes; the five non-directional types
            // collapse to DX_UnspecifiedSheetEntry.
            switch (sheetEntry.SchData.GetIOType().ConvertToPinElectrical(IsConnectedToHarness(sheetEntry)))
            {
                case TPinElectrical.eElectricInput:
                    return TConnectionCode.eConn_SheetEntryIn;

                case TPinElectrical.eElectricIO:
                    return TConnectionCode.eConn_SheetEntryBidirectional;

                case TPinElectrical.eElectricOutput:
                    return TConnectionCode.eConn_SheetEntryOut;

                case TPinElectrical.eElectricOpenCollector:
                case TPinElectrical.eElectricPassive:
                case TPinElectrical.eElectricHiZ:
                case TPinElectrical.eElectricOpenEmitter:
                case TPinElectrical.eElectricPower:
                    return TConnectionCode.DX_UnspecifiedSheetEntry;

                default:
                    return TConnectionCode.eConn_NetLabel;
            }
        }

        private void Check(SignalInfo signal, SignalInfo noErcSignalContext) //Context of the checked item cannot be stored in the signal info object since one signal can be in different context depends on which late wide signal is checked
        {
            // The map is shared between signals, so it is cleared before each signal's items are
            // collected.
            connectionCodeToObjects.Clear();
                           
            CollectNetItemsFromSignal(signal);
            if (signal is not GlobalSignalInfo globalWideSignal || globalWideSignal.LocalSignals.Count > 1) //No need to check global signal with only one local signal twice, event when there are pins on the global signal and thereby on the local one
            {
                // Sub-signals are always looked up in the compiled data here, even for wide
                // signals, because only local signals receive the wide-signal provider.
                CheckUnconnectedNetItems(signal, CompiledData.GetSignal, noErcSignalContext);
            }
            CheckDifferentConnectionCodesOnNet(signal, noErcSignalContext);
            CheckMultipleSameConnectionCodeOnNet(signal, noErcSignalContext);
        }

        /// <summary>
        /// Runs the same sequence as the signal overload for one local signal of a global signal.
        /// Here sub-signals resolve through the provider passed in from VisitSignal or
        /// VisitWideSignal.
        /// </summary>
        private void Check(LocalSignalInfo localSignal, Func<Layer3Id, SignalInfo> localSubSignalsProvider, SignalInfo noErcSignalContext)
        {
            connectionCodeToObjects.Clear();

            CollectNetItemsFromSignal(localSignal);
            CheckUnconnectedNetItems(localSignal, localSubSignalsProvider, noErcSignalContext);
            CheckDifferentConnectionCodesOnNet(localSignal, noErcSignalContext);
            CheckMultipleSameConnectionCodeOnNet(localSignal, noErcSignalContext);
        }

        private void CollectNetItemsFromSignal(SignalInfo signal)
        {
            // Adds an item only when ShouldBeAnalyzed accepts it and it has a real code, and the
            // list for a code is created on first use. For example, two input pins and an output
            // port give {PinIn: [pin1, pin2], PortOut: [port]}.
            void CollectNetItemIfValid(BaseObjectInfo baseObjectInfo)
            {
                if (ShouldBeAnalyzed(baseObjectInfo))
                {
                    var value = baseObjectInfo.Value;
                    var connectionCode = GetConnectionCode(value);

                    if (connectionCode != TConnectionCode.eConn_NetLabel)
                    {
                        if (!connectionCodeToObjects.TryGetValue(connectionCode, out var objects))
                        {
                            connectionCodeToObjects.Add(connectionCode, objects = new List<CoreObject>());
                        }

                        objects.Add(value);
                    }
                }
            }

            foreach (var pin in signal.GetPins(false))
            {
                CollectNetItemIfValid(pin);
            }
            
            foreach (var obj in signal.Objects) //We should filter out pins before going to the objects loop, since global signal contains local signal pins and all objects as its own, and may cause doubling of the objects list
            {
                CollectNetItemIfValid(obj);
            }
        }

        /// <summary>
        /// Leaves out pins of alternate parts, jumper pins, inferred objects and objects inferred
        /// from a harness. Any other info type is rejected.
        /// </summary>
        private bool ShouldBeAnalyzed(BaseObjectInfo baseObjectInfo)
        {
            switch (baseObjectInfo)
            {
                case PinInfo pin:
                    return !pin.DoesItComeFromAlternatePart() && !pin.IsJumperPin();

                case ObjectInfo obj:
                    return !obj.IsInferredObject() && !obj.IsInferredFromHarness();

                default:
                    return false;
            }
        }

        /// <summary>
        /// An item can be reported as unconnected in two cases. The first is a signal with exactly
        /// one pin or object in total. The second is a signal made only of pins that all share one
        /// origin, and then every pin is checked. A signal with two pins from different parts
        /// reaches neither case.
        /// </summary>
        private void CheckUnconnectedNetItems(SignalInfo signal, Func<Layer3Id, SignalInfo> subSignalsProvider, SignalInfo noErcSignalContext)
        {
            List<ObjectInfo> nonPinObjects = signal.GetNonPinObjects().ToList();
            var pins = signal.GetPins(false);

            if (nonPinObjects.Count + pins.Count == 1)
            {
                // The cast lets the null-coalescing step fall back to the single pin when there is
                // no non-pin object.
                var freeObject = (BaseObjectInfo)nonPinObjects.FirstOrDefault();
                freeObject ??= pins.First();

                CheckSingleOrEmpty(freeObject);
            }
            else if (nonPinObjects.Count == 0 && pins.Count != 0 && DoesAllPinsHasTheSameOrigin(pins))
            {
                foreach (var pin in pins)
                {
                    CheckSingleOrEmpty(pin);
                }
            }

            // Skips inferred objects, harness-inferred objects and jumper pins. It also skips
            // items whose code paired with eConn_NetLabel is NoReport.
            void CheckSingleOrEmpty(BaseObjectInfo baseObjectInfo)
            {
                if ((baseObjectInfo is ObjectInfo obj && (obj.IsInferredObject() || obj.IsInferredFromHarness())) ||
                    (baseObjectInfo is PinInfo pin && pin.IsJumperPin()))
                {
                    return;
                }

                var coreObject = baseObjectInfo.Value;
                var connectionCode = GetConnectionCode(coreObject);
                if (ercConnectionMatrix.ErrorLevel(connectionCode, TConnectionCode.eConn_NetLabel) == TErrorLevel.NoReport)
                {
                    return;
                }

                // An item counts as connected only when the signal is a wide signal with at least
                // one resolvable, non-inferred sub-signal. Any other context means it is reported.
                var isConnected = signal.Context is WideSignalContext context &&
                                  context.SubSignalsIds.Select(subSignalsProvider).Any(childSubSignal => childSubSignal != null && !childSubSignal.IsInferredSignal());

                if (!isConnected)
                {
                    // The project variant is passed only for pins; other items pass null.
                    AddViolation(new UnconnectedNetItem(coreObject, (baseObjectInfo as PinInfo)?.Part.ProjectVariant, connectionCode), noErcSignalContext.GetNoErcsCollectiveInfo());
                }
            }
        }

        /// <summary>
        /// Returns true only when every pin is visible, belongs to the same part, and lies within
        /// the connectivity tolerance of the first pin's location. A hidden pin makes it return
        /// false at once, and an empty sequence returns true.
        /// </summary>
        private bool DoesAllPinsHasTheSameOrigin(IEnumerable<PinInfo> pins)
        {
            Layer3Id? layer3Id = null;
            Point? location = null;
            int? proximityDelta = null;

            int ProximityDelta(IPartInfo partInfo)
            {
                // The tolerance is read lazily, once, from the schematic of the first compared
                // pin's part and is reused for all later pins.
                proximityDelta ??= partInfo.Part.GetSchematic(CompiledData.Project).GetConnectivityTolerance();
                return proximityDelta.Value;
            }

            foreach (var pin in pins)
            {
                if (pin.Value.IsHidden())
                {
                    return false;
                }

                var partInfo = pin.Part;
                // An alternate part is replaced by its original part, so pins of both count as the
                // same origin.
                if (partInfo is AlternatePartInfo alternatePartInfo)
                {
                    partInfo = alternatePartInfo.OriginalPartInfo;
                }

                if (layer3Id == null)
                {
                    layer3Id = partInfo.Id;
                    location = pin.Value.Location;
                }
                else if (partInfo.Id != layer3Id.Value || !pin.Value.Location.AreConnected(location.Value, ProximityDelta(partInfo)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Searches the child global signals of the wide signal for a local signal with the given
        /// id. It returns null when the context is not a wide signal or no local signal matches.
        /// </summary>
        private SignalInfo GetLocalSubSignal(Layer3Id localSubSignalId, SignalInfo globalWideSignal)
        {
            if (globalWideSignal.Context is WideSignalContext wideSignalContext)
            {
                foreach (var subSignalId in wideSignalContext.SubSignalsIds)
                {
                    if (CompiledData.GetSignal(subSignalId) is GlobalSignalInfo childGlobalSignal)
                    {
                        foreach (var localSubSignal in childGlobalSignal.LocalSignals)
                        {
                            if (localSubSignal.Id == localSubSignalId)
                            {
                                return localSubSignal;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Compares every unordered pair of collected codes exactly once, so n codes give n(n-1)/2
        /// pairs; for example, three codes give three pairs.
        /// </summary>
        private void CheckDifferentConnectionCodesOnNet(SignalInfo signal, SignalInfo noErcSignalContext)
        {
            var signalRange = signal.GetRange();
            var connectionCodes = connectionCodeToObjects.Keys.ToArray();

            for (int i = 0; i < connectionCodes.Length - 1; i++)
            {
                for (int j = i + 1; j < connectionCodes.Length; j++)
                {
                    TConnectionCode connectionCode1, connectionCode2;
                    // Puts the code with the smaller enum value first, so the matrix lookup and
                    // the reported violation always use the same ordering for a pair.
                    if (connectionCodes[i] < connectionCodes[j])
                    {
                        connectionCode1 = connectionCodes[i];
                        connectionCode2 = connectionCodes[j];
                    }
                    else
                    {
                        connectionCode1 = connectionCodes[j];
                        connectionCode2 = connectionCodes[i];
                    }

                    // Skips the pair when the matrix says NoReport or when the pair belongs to the
                    // other signal range.
                    if (ercConnectionMatrix.ErrorLevel(connectionCode1, connectionCode2) == TErrorLevel.NoReport ||
                        !ShouldBeCheckedInThisContext(connectionCode1, connectionCode2, signalRange))
                    {
                        continue;
                    }

                    AddViolation(new DifferentConnectionCodesOnNet(connectionCodeToObjects[connectionCode1],
                                                                   connectionCodeToObjects[connectionCode2],
                                                                   signal.FullNameInfo.FullName,
                                                                   connectionCode1,
                                                                   connectionCode2),
                                 noErcSignalContext.GetNoErcsCollectiveInfo());
                }
            }

            // Linked port and sheet-entry pairs are checked individually, and only on local
            // signals.
            if (signalRange == SignalRange.Local)
            {
                CheckPortSheetEntryPairs(signal);
            }
        }

        /// <summary>
        /// Pin-pin pairs, and port-port pairs outside hierarchical scopes, are checked on local
        /// signals. Every other pair, including mixed pairs and port-port pairs in a hierarchical
        /// scope, is checked on global signals.
        /// </summary>
        private bool ShouldBeCheckedInThisContext(TConnectionCode connectionCode1, TConnectionCode connectionCode2, SignalRange signalRange)
        {
            if (IsPinsRelation(connectionCode1, connectionCode2) 
                || IsPortsRelation(connectionCode1, connectionCode2) && !isOneOfHierarchicalScopes)
            {
                return signalRange.Equals(SignalRange.Local);
            }
            else // port - sheetEntry pairs
            {
                return signalRange.Equals(SignalRange.Global);
            }
        }

        private bool IsPinsRelation(TConnectionCode connectionCode1, TConnectionCode connectionCode2) => Consts.cConnectionCodes_Pin.Contains(connectionCode1) && Consts.cConnectionCodes_Pin.Contains(connectionCode2);
        private bool IsPortsRelation(TConnectionCode connectionCode1, TConnectionCode connectionCode2) => Consts.cConnectionCodes_Port.Contains(connectionCode1) && Consts.cConnectionCodes_Port.Contains(connectionCode2);

        /// <summary>
        /// Pairs each port that is not inferred from a harness with its linked sheet entry, and
        /// each such sheet entry with its linked port. The visited set holds both ends of a link,
        /// so each link is checked once, whichever end comes first.
        /// </summary>
        private void CheckPortSheetEntryPairs(SignalInfo signal)
        {
            HashSet<ObjectInfo> visited = new HashSet<ObjectInfo>();

            foreach (var objectInfo in signal.Objects)
            {
                if (objectInfo == null)
                {
                    continue;
                }
                
                switch (objectInfo)
                {
                    case PortInfo portInfo:
                        if (!portInfo.IsInferredFromHarness() && portInfo.LinkSheetEntry != null && visited.Add(portInfo))
                        {
                            visited.Add(portInfo.LinkSheetEntry);
                            CheckPortSheetEntryPair(portInfo, portInfo.LinkSheetEntry, signal);
                        }

                        break;

                    case SheetEntryInfo sheetEntryInfo:
                        if (!sheetEntryInfo.IsInferredFromHarness() && sheetEntryInfo.LinkPort != null && visited.Add(sheetEntryInfo))
                        {
                            visited.Add(sheetEntryInfo.LinkPort);
                            CheckPortSheetEntryPair(sheetEntryInfo.LinkPort, sheetEntryInfo, signal);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// The port code is always passed to the matrix first. The signal's own no-ERC info is used
        /// rather than an outer context.
        /// </summary>
        private void CheckPortSheetEntryPair(PortInfo portInfo, SheetEntryInfo sheetEntryInfo, SignalInfo signal)
        {
            var portConnectionCode = GetConnectionCode(portInfo.Value);
            var sheetEntryConnectionCode = GetConnectionCode(sheetEntryInfo.Value);

            if (ercConnectionMatrix.ErrorLevel(portConnectionCode, sheetEntryConnectionCode) != TErrorLevel.NoReport)
            {
                AddViolation(new DifferentConnectionCodesOnNet(portInfo.Value, sheetEntryInfo.Value, signal.FullNameInfo.FullName,
                                                               portConnectionCode, sheetEntryConnectionCode),
                             signal.GetNoErcsCollectiveInfo());
            }
        }

        /// <summary>
        /// Reports a code when two or more collected items share it and the code belongs to this
        /// signal's range. For example, two output pins on a local signal, with the PinOut diagonal
        /// set to report, give one violation listing both pins.
        /// </summary>
        private void CheckMultipleSameConnectionCodeOnNet(SignalInfo signal, SignalInfo noErcSignalContext)
        {
            foreach (var sameConnectionCodeToReport in sameConnectionCodesToReport)
            {
                if (connectionCodeToObjects.TryGetValue(sameConnectionCodeToReport, out var coreObjects) &&
                    coreObjects.Count > 1 && ShouldBeCheckedInThisContext(sameConnectionCodeToReport, signal.GetRange()))
                {
                    AddViolation(new MultipleSameConnectionCodeOnNet(coreObjects, signal.FullNameInfo.FullName, sameConnectionCodeToReport),
                                 noErcSignalContext.GetNoErcsCollectiveInfo());
                }
            }
        }

        private bool ShouldBeCheckedInThisContext(TConnectionCode connectionCode, SignalRange signalRange) //This method takes advantage of the fact that port and sheetEntry connection codes are not intersecting between each other
        {
            // On local signals the check covers pin codes, plus port codes outside hierarchical
            // scopes. On global signals it covers sheet-entry codes, plus port codes inside
            // hierarchical scopes. Any other range throws.
            switch (signalRange)
            {
                case SignalRange.Local:
                    return Consts.cConnectionCodes_Pin.Contains(connectionCode) || Consts.cConnectionCodes_Port.Contains(connectionCode) && !isOneOfHierarchicalScopes;

                case SignalRange.Global:
                    return Consts.cConnectionCodes_Port.Contains(connectionCode) && isOneOfHierarchicalScopes || Consts.cConnectionCodes_SheetEntry.Contains(connectionCode);

                default:
                    throw new ArgumentOutOfRangeException($"Unhandled value for signal range: {signalRange}");
            }
        }
    }
}
