/*
 * Builds the piece of a signal that lies on one schematic sheet on one hierarchy path. Each public
 * CreateSignal overload resets state, seeds a first-in-first-out queue of connection links from a
 * pin, harness entry, out-link or set of hidden pins, and drains it through VisitQueuedLinks. The
 * protected CreateSignal then packs the visited pins and objects into a LocalSignalInfo. VisitLink
 * records each link once through the VisitedObjectsManager, offers the link's names, and follows
 * its labels and pins. TraceOnSheet turns labels and power objects into more queued links on the
 * same sheet. Project-wide data is read from the owning global creator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.SignalTrace;
using Melnotro.Sch.SignalCreator.Utils;
using Rt_Schematic;
using RT_Workspace;

using PinToPinInfo = System.Collections.Generic.Dictionary<Melnotro.Sch.SignalCreator.Model.HierarchyObjId, Melnotro.Sch.SignalCreator.Model.PinInfo>;

namespace Melnotro.Sch.SignalCreator.Signals
{
    /// <summary>
    /// Calculates the piece of a signal that lies on one sheet instance (a sheet on one hierarchy
    /// path): the connections joined on that sheet by wires, by net labels and power objects of
    /// one name, and by hidden pins. The objects that lead off the sheet (labels, ports, power
    /// objects, cross sheet connectors, sheet entries) are kept as out-links for the
    /// <see cref="GlobalSignalsCreator"/> that owns this creator.
    /// </summary>
    public sealed class LocalSignalsCreator : SignalsCreator
    {
        /// <summary>
        /// Every project-wide property and schematic lookup is forwarded to this creator.
        /// </summary>
        private readonly SignalsCreator globalSignalsCreator;
        /// <summary>
        /// The one sheet being traced; every link, label and pin lookup goes through it.
        /// </summary>
        private readonly SchematicData schematic;
        /// <summary>
        /// Links still to visit, each with the bus signal index, harness path and repeat value it
        /// was reached with. CalculateSignal, EnqueueLinksOf and TraceOnSheet add to it, and
        /// VisitQueuedLinks removes entries in arrival order.
        /// </summary>
        private readonly Queue<(ConnectionLink, int?, HarnessEntriesPath, int?)> linksToVisit = new Queue<(ConnectionLink, int?, HarnessEntriesPath, int?)>();
        /// <summary>
        /// Path of the sheet instance being traced; every out-link and name priority made during a
        /// trace is stamped with it.
        /// </summary>
        private HierarchyPath hierarchyPath = HierarchyPath.Empty;

        /// <summary>
        /// Diff pair suffixes come from the global creator's project options, so both creators name
        /// diff pairs from the same set.
        /// </summary>
        public LocalSignalsCreator(SignalsCreator globalSignalsCreator, SchematicData schematic, VisitedObjectsManager visitedObjectsManager,
            ConnectionNameGenerator connectionNameGenerator, PinToPinInfo pinToPinInfo, HashSet<Layer2Id> refusedObjectsIds)
            : base(visitedObjectsManager, connectionNameGenerator, pinToPinInfo, refusedObjectsIds, globalSignalsCreator.ProjectOptions.DiffPairSuffixes)
        {
            this.globalSignalsCreator = globalSignalsCreator;
            this.schematic = schematic;
        }

        #region Shared state

        /// <summary>
        /// These properties read the global creator on each access and hold no copy, so both
        /// creators see the same project state.
        /// </summary>
        public override ProjectData Project => globalSignalsCreator.Project;
        public override ProjectOptions ProjectOptions => globalSignalsCreator.ProjectOptions;
        public override TFlattenMode HierarchyModeForCompile => globalSignalsCreator.HierarchyModeForCompile;
        public override NamingFunctionsProvider NamingFunctionsProvider => globalSignalsCreator.NamingFunctionsProvider;
        public override NamingFunctionsProvider NamingFunctionsWithDisabledProvider => globalSignalsCreator.NamingFunctionsWithDisabledProvider;
        public override ProjectStructure Structure => globalSignalsCreator.Structure;
        public override ProjectHierarchies Hierarchies => globalSignalsCreator.Hierarchies;
        public override Annotations Annotations => globalSignalsCreator.Annotations;
        public override IOriginalProjectProvider OrigProjectProvider => globalSignalsCreator.OrigProjectProvider;
        public override ProjectScopeObjectsCollector ProjectScopeObjectsCollector => globalSignalsCreator.ProjectScopeObjectsCollector;
        public override LocalPowerObjectsCollector LocalPowerObjectsCollector => globalSignalsCreator.LocalPowerObjectsCollector;

        /// <summary>
        /// Tells shared trace code, such as CrossSheetConnectorsTrace, to drop out-links that were
        /// already visited.
        /// </summary>
        public override bool IsLocal() => true;

        public override SchematicData GetSchematic(Layer2Id schematicId) => globalSignalsCreator.GetSchematic(schematicId);

        #endregion

        /// <summary>
        /// Must run before each new signal. It resets base state, drops links left queued, and sets
        /// the default name from the starting object; later candidates are offered against this
        /// name.
        /// </summary>
        protected override void ClearState(CoreObject initSourceObject, HierarchyPath initHierarchyPath)
        {
            ClearState();
            linksToVisit.Clear();
            // A null path becomes Empty, so out-links and naming priorities never carry null.
            hierarchyPath = initHierarchyPath ?? HierarchyPath.Empty;
            SignalNameInfo = SignalsCreatorUtils.GetDefaultSignalNameInfo(NamingFunctionsProvider, initSourceObject, hierarchyPath);
        }

        /// <summary>
        /// A pin on no connection is a signal of its own, named by the pin.
        /// </summary>
        public override SignalInfo CreateSignal(Pin pin, HierarchyPath hierarchyPath)
        {
            ClearState(pin, hierarchyPath);
            // Uses the normalized field, not the parameter, which may be null.
            VisitPin(Tuple.Create(pin, this.hierarchyPath));
            // An empty-id net link is passed because an unconnected pin has no link of its own for
            // its naming function.
            TryToNameByPin(new ConnectionLink(Layer2Id.Empty, ConnectionType.eNet), pin);
            return CreateSignal();
        }

        /// <summary>
        /// The harness signal that starts at a harness entry and runs on along its connection.
        /// </summary>
        public override SignalInfo CreateSignal(HarnessEntry harnessEntry, HierarchyPath hierarchyPath)
        {
            ClearState(harnessEntry, hierarchyPath);
            CreationSignalType = SignalType.eHarness;
            // Null index, harness path and repeat value; on a bus link, VisitLink then takes the
            // whole bus signal (-1).
            EnqueueLinksOf(harnessEntry, null, null, null);
            VisitQueuedLinks();
            return CreateSignal();
        }

        /// <summary>
        /// The piece of a signal an out-link of another piece reaches on this sheet: the object
        /// itself and everything its connections join here.
        /// </summary>
        public override SignalInfo CreateSignal(OutLinkInfo outLink, SignalType creationSignalType = SignalType.eNormal)
        {
            ClearState(outLink.Value, outLink.HierarchyPath);
            CreationSignalType = creationSignalType;
            // A hidden pin joins by its hidden net name, not by wires, so it goes straight to the
            // power objects and hidden pins of that name.
            if (outLink.Value is HiddenPin hiddenPin)
            {
                VisitPin(Tuple.Create((Pin)hiddenPin, this.hierarchyPath));
                TryToNameByPin(new ConnectionLink(Layer2Id.Empty, ConnectionType.eNet), hiddenPin);
                TraceHelper.CollectPowerObjectsAndHiddenPins(this, schematic, hiddenPin.GetHiddenNetName(), outLink, new List<OutLinkInfo>());
                return CreateSignal();
            }

            // The start is marked visited first, so reaching it again from its own links does not
            // add it a second time as an out-link.
            VisitedObjectsManager.Visit(outLink);
            if (!EnqueueLinksOf(outLink.Value, outLink.BusSignalIndex, outLink.HarnessEntriesPath, outLink.RepeatValue))
            {
                // A floating object joins nothing here; it still names its piece.
                TryToNameByFloatingObject(outLink);
                // A floating label or power object still reaches the same-named objects on this
                // sheet.
                TraceOnSheet(outLink);
            }

            VisitQueuedLinks();
            return CreateSignal();
        }

        /// <summary>
        /// The hidden pins of one sheet instance that share a hidden net name, named by it.
        /// </summary>
        public override SignalInfo CreateSignal(string hiddenNetName, List<PinInfo> alternateHiddenPins)
        {
            // First throws on an empty list, so callers must pass at least one pin.
            PinInfo firstPin = alternateHiddenPins.First();
            ClearState(firstPin.Value, firstPin.HierarchyPath);
            foreach (PinInfo pinInfo in alternateHiddenPins)
            {
                VisitPin(Tuple.Create(pinInfo.Value, pinInfo.HierarchyPath));
            }

            // The hidden net name is offered at the first pin's object priority, on the path that
            // ClearState took from that pin.
            TryToUpgradeSignalNameInfo(new SignalName(hiddenNetName, firstPin.Value, Layer2Id.Empty, false),
                new SignalNamerPriorities(NamingFunctionsProvider.GetObjectPriority(firstPin.Value), this.hierarchyPath));
            return CreateSignal();
        }

        /// <summary>
        /// The creation type follows from the connection the calculation starts at: a bus gives
        /// the bus signal (index -1), its wide signal (-2) or one of its signals (an index from
        /// 0); a signal harness gives a harness signal.
        /// </summary>
        protected override void CalculateSignal(ConnectionLink connectionLink, HierarchyPath hierarchyPath, int? repeatValue = null,
            int? busSignalIndex = -1, HarnessEntriesPath harnessEntriesPath = null)
        {
            // A null path is replaced by Empty here too, because this entry skips ClearState.
            this.hierarchyPath = hierarchyPath ?? HierarchyPath.Empty;
            if (connectionLink.Is(ConnectionType.eBus))
            {
                // A null index counts as the bus signal. For example, -1 gives eBus, -2 gives
                // eWide and 3 gives eSub.
                int index = busSignalIndex ?? ConnectionSignalUtils.BusSignalCreationIndex;
                CreationSignalType = index == ConnectionSignalUtils.BusSignalCreationIndex ? SignalType.eBus
                    : index == ConnectionSignalUtils.WideSignalCreationIndex ? SignalType.eWide
                    : SignalType.eSub;
            }
            else if (connectionLink.Is(ConnectionType.eSignalHarness))
            {
                CreationSignalType = SignalType.eHarness;
            }

            linksToVisit.Enqueue((connectionLink, busSignalIndex, harnessEntriesPath, repeatValue));
            VisitQueuedLinks();
        }

        protected override SignalInfo CreateSignal()
        {
            SignalFullNameInfo = Utils.GetSignalFullName(SignalNameInfo);
            LocalSignalInfo signal = new LocalSignalInfo(Layer3Id.Create(), SignalFullNameInfo, CreateSignalContext(), schematic, hierarchyPath);
            // Each pin keeps its own hierarchy path, which in the hidden-pin overload can differ
            // from this creator's path.
            foreach ((Pin pin, HierarchyPath pinHierarchyPath) in VisitedPins)
            {
                signal.AddPin(GetPinInfo(pin, pinHierarchyPath, Hierarchies));
            }

            signal.AddObjects(VisitedObjectsManager.GetVisitedObjects());
            // As for a global signal: only a piece with no objects can be hidden, and only when it
            // has pins and all of them are hidden.
            if (signal.Objects.Count == 0)
            {
                var pins = signal.GetPins(withNonConnectionPin: true);
                signal.IsHidden = pins.Count != 0 && pins.All(pin => pin.Value.IsHidden());
            }

            if (SignalFullNameInfo.HasAutogeneratedFullName)
            {
                ConnectionNameGenerator.ConfirmUseOfAutogeneratedName(SignalNameInfo.SignalName.SourceConnectionLinkId,
                    SignalNameInfo.SignalNamerPriorities.HierarchyPath, SignalNameInfo.SignalName is SignalNameFromBus);
            }

            return signal;
        }

        #region Local trace

        private void VisitQueuedLinks()
        {
            // Links queued while visiting are handled in the same loop, so it ends only when a
            // pass adds nothing new. The Visit check in VisitLink stops repeats and keeps cycles
            // finite.
            while (linksToVisit.Count != 0)
            {
                (ConnectionLink link, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath, int? repeatValue) = linksToVisit.Dequeue();
                VisitLink(link, busSignalIndex, harnessEntriesPath, repeatValue);
            }
        }

        /// <summary>
        /// Queues the connections of the object; false when it has none.
        /// </summary>
        private bool EnqueueLinksOf(CoreObject coreObject, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath, int? repeatValue)
        {
            // A label can lie on several connections, a pin on at most one, and a part gives the
            // connections of all its connected pins; any other object gives none.
            IEnumerable<Layer2Id> connectionsIds;
            switch (coreObject)
            {
                case NetLabel netLabel:
                    connectionsIds = netLabel.GetConnectionsIds();
                    break;
                case PinBase pin:
                    connectionsIds = pin.HasConnection() ? new[] { pin.GetConnectionId() } : Array.Empty<Layer2Id>();
                    break;
                case PartBase part:
                    connectionsIds = part.GetPinsBase().Where(pin => pin.HasConnection()).Select(pin => pin.GetConnectionId());
                    break;
                default:
                    connectionsIds = Array.Empty<Layer2Id>();
                    break;
            }

            bool any = false;
            foreach (Layer2Id connectionId in connectionsIds)
            {
                // Ids with no link on this sheet are skipped and do not count toward the result.
                if (schematic.GetConnectionLink(connectionId) is ConnectionLink link)
                {
                    linksToVisit.Enqueue((link, busSignalIndex, harnessEntriesPath, repeatValue));
                    any = true;
                }
            }

            // For example, a part whose pins are all unconnected returns false.
            return any;
        }

        /// <summary>
        /// Records the connection (once per bus index, harness path and repeat value), lets its
        /// objects name the signal, and follows its labels, power objects and hidden pins on this
        /// sheet.
        /// </summary>
        private void VisitLink(ConnectionLink link, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath, int? repeatValue)
        {
            // A masked link is ignored entirely and is not even recorded as visited.
            if (link.IsMasked(schematic))
            {
                return;
            }

            bool isBus = link.Is(ConnectionType.eBus);
            // Indexes and harness paths only mean something on their own kind of connection; the
            // bus signal itself (-1) is recorded without an index.
            int? outLinkBusSignalIndex = isBus ? busSignalIndex ?? ConnectionSignalUtils.BusSignalCreationIndex : (int?)null;
            // For example, a bus link reached with a null index gives -1 for out-links and null
            // for the visit key. Index 2 gives 2 for both, and a plain net gives null for both.
            int? visitBusSignalIndex = outLinkBusSignalIndex == ConnectionSignalUtils.BusSignalCreationIndex ? null : outLinkBusSignalIndex;
            HarnessEntriesPath linkHarnessEntriesPath = link.Is(ConnectionType.eSignalHarness) ? harnessEntriesPath : null;
            // The connection type becomes an object id, so each kind of connection is keyed apart.
            // False means this exact combination was seen before, and the trace stops here.
            if (!VisitedObjectsManager.Visit(Core.DesignUtils.SchematicUtils.ConvertToObjectId(link.GetConnectionsType()), link, hierarchyPath,
                    visitBusSignalIndex, linkHarnessEntriesPath, repeatValue))
            {
                return;
            }

            NameByLink(link, isBus, outLinkBusSignalIndex, repeatValue);

            // Directives are only recorded; they lead to nothing further.
            foreach (DirectiveObject directive in link.GetDirectiveObjectsActive(schematic, withoutRepetition: true))
            {
                VisitedObjectsManager.Visit(directive.GetDirectiveType(), directive, hierarchyPath);
            }

            foreach (NetLabel netLabel in link.GetNetLabelsActive(schematic, withoutRepetition: true))
            {
                // A bus label is followed only from a bus, and a plain label only from a non-bus
                // link. On a signal harness every label is followed.
                if (!link.Is(ConnectionType.eSignalHarness) && netLabel.Signals.Value.IsBusSignalsLabel() != isBus)
                {
                    continue;
                }

                // Label out-links carry the repeat value so that TraceOnSheet can build the
                // channel's name.
                OutLinkInfo outLink = new OutLinkInfo(Layer3Id.Create(), TObjectId.eNetLabel, netLabel, hierarchyPath,
                    outLinkBusSignalIndex, linkHarnessEntriesPath, repeatValue);
                if (VisitedObjectsManager.Visit(outLink))
                {
                    TraceOnSheet(outLink);
                }
            }

            foreach (PinBase pin in link.GetConnectedPinsActive(schematic))
            {
                VisitPinOf(pin, outLinkBusSignalIndex, linkHarnessEntriesPath);
            }
        }

        /// <summary>
        /// Part pins join the signal directly. Sheet entries, ports, power objects and cross sheet
        /// connectors become out-links and, when new, are passed to TraceOnSheet, which acts only
        /// on labels and power objects.
        /// </summary>
        private void VisitPinOf(PinBase pin, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath)
        {
            OutLinkInfo outLink;
            switch (pin)
            {
                case SheetEntry sheetEntry:
                    outLink = new SheetEntryInfo(Layer3Id.Create(), sheetEntry, hierarchyPath, busSignalIndex, harnessEntriesPath);
                    break;
                case Pin partPin:
                    VisitPin(Tuple.Create(partPin, hierarchyPath));
                    return;
                default:
                    // Pins other than sheet entries and part pins are told apart by the object
                    // that owns them.
                    switch (pin.OwnerObject)
                    {
                        case Port port:
                            outLink = new PortInfo(Layer3Id.Create(), port, hierarchyPath, busSignalIndex, harnessEntriesPath);
                            break;
                        case PowerObject powerObject:
                            // Power object and cross sheet connector out-links are built with no
                            // repeat value argument, unlike label out-links.
                            outLink = new OutLinkInfo(Layer3Id.Create(), TObjectId.PowerObject, powerObject, hierarchyPath, busSignalIndex, harnessEntriesPath);
                            break;
                        case CrossSheetConnector crossSheetConnector:
                            outLink = new OutLinkInfo(Layer3Id.Create(), TObjectId.eCrossSheetConnector, crossSheetConnector, hierarchyPath, busSignalIndex, harnessEntriesPath);
                            break;
                        // Pins of any other owner add nothing.
                        default:
                            return;
                    }

                    break;
            }

            if (VisitedObjectsManager.Visit(outLink))
            {
                TraceOnSheet(outLink);
            }
        }

        /// <summary>
        /// Follows a label or power object to the labels, power objects and hidden pins of its
        /// name on this sheet, and queues their connections.
        /// </summary>
        private void TraceOnSheet(OutLinkInfo outLink)
        {
            List<OutLinkInfo> outLinks = new List<OutLinkInfo>();
            switch (outLink.Value)
            {
                case NetLabel netLabel:
                    // With a repeat value the label is read as one non-bus name with the value
                    // appended, so label "D" on repeat 3 becomes "D3". Otherwise the label's
                    // parsed signals are used.
                    BusSignals netLabelSignals = outLink.RepeatValue is int repeatValue
                        ? BusSignals.CreateFromNonBusLabel($"{netLabel.Text}{repeatValue}")
                        : netLabel.Signals.Value;
                    TraceHelper.CollectNetLabels(this, schematic, netLabelSignals, outLink, outLinks);
                    // Power objects and hidden pins are matched by the raw text of the label's
                    // signals.
                    TraceHelper.CollectPowerObjectsAndHiddenPins(this, schematic, netLabelSignals.RawText, outLink, outLinks);
                    break;
                case PowerObject powerObject:
                    // A power object reaches labels through its pin's signals.
                    TraceHelper.CollectPowerObjectsAndHiddenPins(this, schematic, powerObject.GetName(), outLink, outLinks);
                    TraceHelper.CollectNetLabels(this, schematic, powerObject.GetPin().Signals.Value, outLink, outLinks);
                    break;
            }

            // Each object found queues its connections with its own bus index, harness path and
            // repeat value; the running VisitQueuedLinks loop picks them up.
            foreach (OutLinkInfo dstOutLink in outLinks)
            {
                EnqueueLinksOf(dstOutLink.Value, dstOutLink.BusSignalIndex, dstOutLink.HarnessEntriesPath, dstOutLink.RepeatValue);
            }
        }

        #endregion

        #region Naming

        private void NameByLink(ConnectionLink link, bool isBus, int? busSignalIndex, int? repeatValue)
        {
            // The lambda captures this local copy of the path, not the field.
            HierarchyPath path = hierarchyPath;
            foreach ((SignalName name, int priority) in ConnectionSignalUtils.GetConnectionNames(link, schematic, this, path,
                         NamingFunctionsProvider, () => GetAutogeneratedName(link.Id, path), isBus))
            {
                SignalName candidate = name;
                int width = 0, offset = 0;
                if (name is SignalNameFromBus nameFromBus)
                {
                    BusSignals signals = nameFromBus.Signals;
                    // For one signal of a bus (index 0 or more), the name becomes that element. A
                    // name whose bus does not have that index is skipped.
                    if (busSignalIndex is int index && index >= 0)
                    {
                        if (!signals.IsIndexInRange(index))
                        {
                            continue;
                        }

                        candidate = new SignalNameFromBus(signals, index, name.SourceObject, name.SourceConnectionLinkId, name.IsAutogenerated);
                    }
                    else
                    {
                        // For the whole bus or its wide signal, the name keeps the bus width and
                        // offset.
                        width = signals.Count();
                        offset = signals.GetOffset();
                    }
                }
                else if (repeatValue is int repeat && name.SourceObject is NetLabel)
                {
                    // A label on a repeated sheet entry's net stands for the label text with the
                    // channel's repeat value, e.g. "D" on channel 3 gives "D3".
                    candidate = name.CopyWithNewValue(name.Value + repeat);
                }

                TryToUpgradeSignalInformation(candidate, new SignalNamerPriorities(priority, path), width, offset);
            }
        }

        private void TryToNameByPin(ConnectionLink link, PinBase pin)
        {
            int priority = NamingFunctionsProvider.GetObjectPriority(pin);
            // A priority outside 0 to HighestPossibleObjectPriority has no naming function, so the
            // pin does not name the signal.
            if (priority < 0 || priority > NamingFunctionsProvider.HighestPossibleObjectPriority)
            {
                return;
            }

            HierarchyPath path = hierarchyPath;
            SignalName name = NamingFunctionsProvider.GetNamingFunction(priority)(link, pin, schematic, this, path,
                () => GetAutogeneratedName(link.Id, path), false);
            TryToUpgradeSignalNameInfo(name, new SignalNamerPriorities(priority, path));
        }

        /// <summary>
        /// A floating label names its piece by its text, and a pin or a part names it through its
        /// pin's naming function. A part with no pins, or any other object, leaves the name
        /// unchanged.
        /// </summary>
        private void TryToNameByFloatingObject(OutLinkInfo outLink)
        {
            switch (outLink.Value)
            {
                case NetLabel netLabel:
                    TryToUpgradeSignalNameInfo(new SignalName(netLabel.Text, netLabel, Layer2Id.Empty, false),
                        new SignalNamerPriorities(NamingFunctionsProvider.GetObjectPriority(netLabel), hierarchyPath));
                    break;
                case PinBase pin:
                    TryToNameByPin(new ConnectionLink(Layer2Id.Empty, ConnectionType.eNet), pin);
                    break;
                case PartBase part when part.GetPinsBase().FirstOrDefault() is PinBase ownerPin:
                    TryToNameByPin(new ConnectionLink(Layer2Id.Empty, ConnectionType.eNet), ownerPin);
                    break;
            }
        }

        #endregion

        #region Predicates for visiting

        /// <summary>
        /// Ports lead off the sheet; the global creator follows them.
        /// </summary>
        public override Func<Layer2Id, bool> GetPredicateToGetPorts(Layer2Id schematicId) => SignalsCreatorUtils.GetPredicateFalse();

        /// <summary>
        /// Power objects and labels are matched only on this sheet's schematic id.
        /// </summary>
        public override Func<Layer2Id, bool> GetPredicateToGetPowerObjects(string srcNetLabelText, Layer2Id schematicId) =>
            SignalsCreatorUtils.GetPredicateEqual(schematicId);

        public override Func<Layer2Id, bool> GetPredicateToGetNetLabels(string srcPowerObjectName, Layer2Id schematicId) =>
            SignalsCreatorUtils.GetPredicateEqual(schematicId);

        /// <summary>
        /// Cross sheet connectors lead off the sheet; the global creator follows them.
        /// </summary>
        public override Func<Layer2Id, bool> GetPredicateToGetCrossSheetConnectors(Layer2Id schematicId, HierarchyPath hierarchyPath) =>
            SignalsCreatorUtils.GetPredicateFalse();

        #endregion
    }
}
