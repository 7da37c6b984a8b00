/*
 * Traces a set of logically connected objects and turns them into one SignalInfo, keeping
 * per-calculation state here while subclasses supply project data and do the tracing. Each public
 * CreateSignal overload first calls the abstract ClearState, then the abstract CalculateSignal for
 * one or every hierarchy path, then the parameterless CreateSignal. During the calculation,
 * subclasses pass candidate names and bus widths to TryToUpgradeSignalInformation, which keeps the
 * best candidate. CreateSignalContext then turns the final signal type into a context object. The
 * pin-info cache, refused ids, visited-objects manager and name generator can be passed in by the
 * caller, and ClearState does not reset the pin-info cache or the refused ids.
 */
using NLog;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using Rt_Util;
using RT_Workspace;
using System;
using System.Collections.Generic;
using System.Linq;

using PinToPinInfo = System.Collections.Generic.Dictionary<Melnotro.Sch.SignalCreator.Model.HierarchyObjId, Melnotro.Sch.SignalCreator.Model.PinInfo>;

namespace Melnotro.Sch.SignalCreator.Signals
{
    /// <summary>
    /// Calculator class that produces a logical signal from a set of logically connected objects.
    /// </summary>
    public abstract class SignalsCreator : ISignalTraceContext
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Shared state

        /// <summary>
        /// Supplied by the subclass; GetPinInfo reads Project, ProjectOptions, Annotations and
        /// OrigProjectProvider to build pin full names, and CreateSignal(ConnectionLink) reads
        /// Hierarchies to list every instance of a schematic.
        /// </summary>
        public abstract ProjectData Project { get; }
        public abstract ProjectOptions ProjectOptions { get; }
        public abstract TFlattenMode HierarchyModeForCompile { get; }
        public abstract NamingFunctionsProvider NamingFunctionsProvider { get; }
        public abstract NamingFunctionsProvider NamingFunctionsWithDisabledProvider { get; }

        public abstract ProjectStructure Structure { get; }
        public abstract ProjectHierarchies Hierarchies { get; }

        public abstract Annotations Annotations { get; }
        public abstract IOriginalProjectProvider OrigProjectProvider { get; }

        public abstract ProjectScopeObjectsCollector ProjectScopeObjectsCollector { get; }
        public abstract LocalPowerObjectsCollector LocalPowerObjectsCollector { get; }

        public abstract bool IsLocal();
        public abstract SchematicData GetSchematic(Layer2Id schematicId);

        #endregion

        /// <summary>
        /// Emptied by ClearState at the start of every calculation; CreateHarnessSignalContext
        /// scans its visited objects for harness types.
        /// </summary>
        protected VisitedObjectsManager VisitedObjectsManager { get; }
        protected SignalsCreatorUtils? Utils { get; }
        protected ConnectionNameGenerator? ConnectionNameGenerator { get; }
        /// <summary>
        /// Cache keyed by pin id plus hierarchy path; every access below takes a lock on this
        /// dictionary, and ClearState leaves it intact, so entries outlive a single calculation.
        /// </summary>
        protected PinToPinInfo PinToPinInfo { get; }
        /// <summary>
        /// Ids added through RefuseObject make ShouldBeTreatedAsFloating return true; ClearState
        /// does not empty this set.
        /// </summary>
        protected HashSet<Layer2Id> RefusedObjectsIds { get; }

        /// <summary>
        /// Utils is built with this instance as its context, so it can call back into the members
        /// of this class.
        /// </summary>
        protected SignalsCreator(VisitedObjectsManager visitedObjectsManager,
            ConnectionNameGenerator? connectionNameGenerator,
            PinToPinInfo pinToPinInfo,
            HashSet<Layer2Id> refusedObjectsIds,
            IReadOnlyList<DifferentialPairSuffix> diffPairSuffixes)
        {
            VisitedObjectsManager = visitedObjectsManager;
            // Assigned unconditionally, so Utils is non-null after construction despite its
            // nullable type.
            Utils = new SignalsCreatorUtils(this, diffPairSuffixes);
            ConnectionNameGenerator = connectionNameGenerator;
            PinToPinInfo = pinToPinInfo;
            RefusedObjectsIds = refusedObjectsIds;
        }

        /// <summary>
        /// Convenience constructor that starts with a fresh visited-objects manager, an empty pin
        /// cache and an empty refused set, and a name generator bound to the given project and
        /// signal range.
        /// </summary>
        protected SignalsCreator(ProjectData project, SignalRange signalsRange,
            IReadOnlyList<DifferentialPairSuffix> diffPairSuffixes) : this(new VisitedObjectsManager(),
            new ConnectionNameGenerator(signalsRange, project),
            new PinToPinInfo(),
            new HashSet<Layer2Id>(),
            diffPairSuffixes)
        {
        }

        #region Calculation state

        /// <summary>
        /// The base ClearState() resets every field here except SignalNameInfo;
        /// TryToUpgradeSignalInformation and the context factories dereference SignalNameInfo
        /// directly, so it must be set before they run.
        /// </summary>
        protected SignalNameInfo? SignalNameInfo { get; set; }
        protected SignalFullNameInfo? SignalFullNameInfo { get; set; }
        protected SignalType CreationSignalType { get; set; }
        /// <summary>
        /// Zero means no bus width recorded yet, so the first candidate with any positive width
        /// replaces it in TryToUpgradeBusSignalWidthAndOffset.
        /// </summary>
        protected int BusSignalWidth { get; set; } = 0;
        protected int BusSignalOffset { get; set; } = 0;
        protected List<Tuple<Pin, HierarchyPath>> VisitedPins { get; } = new List<Tuple<Pin, HierarchyPath>>();

        #endregion

        #region Getters

        public SignalNameInfo? GetSignalNameInfo() => SignalNameInfo;
        public SignalType GetCreationSignalType() => CreationSignalType;
        public int GetBusSignalWidth() => BusSignalWidth;
        public int GetBusSignalOffset() => BusSignalOffset;
        public IEnumerable<Tuple<Pin, HierarchyPath>> GetVisitedPins() => VisitedPins;

        #endregion

        /// <summary>
        /// Adds the pin only if no entry has both the same pin id and an equal hierarchy path, and
        /// returns true only when it was added. The same pin under a different path counts as new.
        /// The check is a linear scan of the list.
        /// </summary>
        public bool VisitPin(Tuple<Pin, HierarchyPath> pinToVisit)
        {
            if (VisitedPins.All(p => !p.Item1.Id.Equals(pinToVisit.Item1.Id) || !p.Item2.Equals(pinToVisit.Item2)))
            {
                VisitedPins.Add(pinToVisit);
                return true;
            }

            return false;
        }

        public VisitedObjectsManager GetVisitedObjectsManager() => this.VisitedObjectsManager;

        public SignalsCreatorUtils? GetUtils() => this.Utils;

        /// <summary>
        /// Lookup-or-create under the lock, so the full name is computed only on a cache miss and
        /// concurrent callers get the same PinInfo for the same pin and path.
        /// </summary>
        public PinInfo GetPinInfo(Pin pin, HierarchyPath hierarchyPath,  ProjectHierarchies hierarchies)
        {
            var hierarchyObjId = new HierarchyObjId(pin.Id, hierarchyPath);
            lock (PinToPinInfo)
            {
                if (!PinToPinInfo.TryGetValue(hierarchyObjId, out var pinInfo))
                {
                    var pinFullName = ConnectionSignalUtils.GetPinFullName(pin, hierarchyPath, hierarchies, this.ProjectOptions, Project, this.Annotations, OrigProjectProvider);
                    PinToPinInfo.Add(hierarchyObjId, pinInfo = CreatePinInfo(pin, hierarchyPath, pinFullName));
                }

                return pinInfo;
            }
        }

        private PinInfo CreatePinInfo(Pin pin, HierarchyPath hierarchyPath, (string, string) pinFullName)
        {
            // Each new PinInfo gets a freshly created Layer3Id; Item1 of the full-name tuple goes
            // last and Item2 goes fourth.
            return new PinInfo(Layer3Id.Create(),
                pin,
                hierarchyPath,
                pinFullName.Item2,
                pin.OwnerObject.GetUniqueId(),
                pinFullName.Item1);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the pin and path are already cached, for
        /// example after GetPinInfo has already created an entry for them.
        /// </summary>
        public void AddPinInfo(PinInfo pinInfo)
        {
            var hierarchyObjId = new HierarchyObjId(pinInfo.Value.Id, pinInfo.HierarchyPath);
            lock (PinToPinInfo)
            {
                PinToPinInfo.Add(hierarchyObjId, pinInfo);
            }
        }

        #region Refused information

        public void RefuseObject(Layer2Id objectId)
        {
            // HashSet ignores a repeated id; unlike the pin cache, this set is updated without a
            // lock.
            RefusedObjectsIds.Add(objectId);
        }

        #endregion

        #region Autogenerated names

        public string? GetAutogeneratedName(Layer2Id connLinkId, HierarchyPath hierarchyPath)
        {
            return this.ConnectionNameGenerator.GetAutogeneratedName(connLinkId, hierarchyPath);
        }

        public virtual void DecrementNextAutogeneratedNameIndexIfNeeded(SignalInfo? signal)
        {
            if (signal.FullNameInfo.HasAutogeneratedFullName)
            {
                this.ConnectionNameGenerator.DecrementNextAutogeneratedNameIndex();
            }
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Resets all per-calculation values to their defaults: normal type, zero width and offset,
        /// no visited pins or objects, no full name.
        /// </summary>
        protected void ClearState()
        {
            SignalFullNameInfo = null;
            CreationSignalType = SignalType.eNormal;
            BusSignalWidth = 0;
            BusSignalOffset = 0;
            VisitedPins.Clear();
            this.VisitedObjectsManager.Clear();
        }

        /// <summary>
        /// Receives the object and path the trace starts from; every public CreateSignal overload
        /// here calls it before any calculation.
        /// </summary>
        protected abstract void ClearState(CoreObject initSourceObject, HierarchyPath initHierarchyPath);

        /// <summary>
        /// Clears once with an empty path, then accumulates CalculateSignal over every hierarchy
        /// instance of the link's schematic without clearing in between, so all instances merge
        /// into one signal. If no instance is returned, CreateSignal() runs on the cleared state.
        /// </summary>
        public SignalInfo? CreateSignal(ConnectionLink connectionLink)
        {
            ClearState(connectionLink, HierarchyPath.Empty);

            foreach (var hierarchyPath in Hierarchies.GetAllHierarchy(connectionLink.GetSchematicId()))
            {
                CalculateSignal(connectionLink, hierarchyPath);
            }

            return CreateSignal();
        }

        public abstract SignalInfo? CreateSignal(Pin pin, HierarchyPath hierarchyPath);
        public abstract SignalInfo? CreateSignal(HarnessEntry harnessEntry, HierarchyPath hierarchyPath);
        public abstract SignalInfo? CreateSignal(OutLinkInfo outLink, SignalType creationSignalType = SignalType.eNormal);
        public abstract SignalInfo? CreateSignal(string hiddenNetName, List<PinInfo> alternateHiddenPins);

        /// <summary>
        /// Traces only the given path; busSignalIndex defaults to -1, not null, and all extra
        /// arguments are passed through to CalculateSignal unchanged.
        /// </summary>
        public SignalInfo? CreateSignal(ConnectionLink connectionLink, HierarchyPath hierarchyPath, int? repeatValue = null, int? busSignalIndex = -1, HarnessEntriesPath? harnessEntriesPath = null)
        {
            ClearState(connectionLink, hierarchyPath);

            CalculateSignal(connectionLink, hierarchyPath, repeatValue, busSignalIndex, harnessEntriesPath);

            return CreateSignal();
        }

        protected abstract void CalculateSignal(ConnectionLink connectionLink, HierarchyPath hierarchyPath, int? repeatValue = null, int? busSignalIndex = -1, HarnessEntriesPath? harnessEntriesPath = null);

        protected abstract SignalInfo? CreateSignal();

        /// <summary>
        /// Wide and bus signals share one factory; any other unlisted signal type throws.
        /// </summary>
        protected SignalContext CreateSignalContext()
        {
            switch (CreationSignalType)
            {
                case SignalType.eNormal:
                    return new SignalContext();
                case SignalType.eSub:
                    return CreateSubSignalContext();
                case SignalType.eWide:
                case SignalType.eBus:
                    return CreateWideOrBusSignalContext();
                case SignalType.eHarness:
                    return CreateHarnessSignalContext();
                default:
                    throw new ArgumentOutOfRangeException($"Unhandled value for signal type: {CreationSignalType}");
            }
        }

        /// <summary>
        /// Requires both SignalNameInfo and SignalFullNameInfo to be set; the sub-signal index
        /// comes from the chosen signal name.
        /// </summary>
        private SubSignalContext CreateSubSignalContext()
        {
            var prefix = SignalsCreatorUtils.GetBusSignalPrefix(this.Utils, SignalNameInfo, SignalFullNameInfo.FullName);
            return new SubSignalContext(GetSignalNameInfo().SignalName.GetSubSignalIndex(), prefix);
        }

        private SignalContext CreateWideOrBusSignalContext()
        {
            // Wide and bus contexts get the same width, offset, kind and prefix; only the created
            // class differs.
            var kind = SignalsCreatorUtils.GetBusSignalKind(SignalNameInfo.SignalName);
            var prefix = SignalsCreatorUtils.GetBusSignalPrefix(this.Utils, SignalNameInfo, SignalFullNameInfo.FullName);
            return CreationSignalType == SignalType.eWide
                ? new WideSignalContext(BusSignalWidth, BusSignalOffset, kind, prefix) as SignalContext
                : new BusSignalContext(BusSignalWidth, BusSignalOffset, kind, prefix);
        }

        /// <summary>
        /// Keeps the smallest non-empty harness type among visited objects, ordered by
        /// AlphaNumericComparatorFast, and passes null if no visited object has a harness type. An
        /// empty type is taken only while nothing is held and is replaced by the next value: types
        /// "" then "X" give "X".
        /// </summary>
        private HarnessSignalContext CreateHarnessSignalContext()
        {
            string? minHarnessType = null;
            foreach (var visitedObject in this.VisitedObjectsManager.GetVisitedObjects())
            {
                if (visitedObject.Value is IHasHarnessType hasHarnessType)
                {
                    var harnessType = hasHarnessType.GetHarnessType();

                    if (string.IsNullOrEmpty(minHarnessType) ||
                        (harnessType.Length != 0 &&
                         (AlphaNumericComparatorFast.Instance.Compare(harnessType, minHarnessType) < 0)))
                    {
                        minHarnessType = harnessType;
                    }
                }
            }

            return new HarnessSignalContext(minHarnessType);
        }

        /// <summary>
        /// When both the new and the current names come from a bus, their bus prefixes are compared
        /// first; a winning new name also takes its width and offset, and any non-equal comparison
        /// ends here. Equal prefixes, or names that are not both from a bus, go on to the
        /// width/offset comparison. There, better width/offset replaces the name regardless of
        /// priority, and identical width/offset falls back to name priority. Example: current width
        /// 8 offset 0, candidate width 16 offset 4 gives width 16, offset 4 and the candidate name.
        /// </summary>
        protected void TryToUpgradeSignalInformation(SignalName tempSignalName, SignalNamerPriorities tempSignalNamerPriorities, int tempBusSignalWidth, int tempBusSignalOffset)
        {
            if (tempSignalName is SignalNameFromBus newSignalNameFromBus)
            {
                if (SignalNameInfo.SignalName is SignalNameFromBus oldSignalNameFromBus)
                {
                    var newSignalNameWithoutOffset = new SignalName(newSignalNameFromBus.Signals.BusPrefix,
                        newSignalNameFromBus.SourceObject,
                        newSignalNameFromBus.SourceConnectionLinkId,
                        newSignalNameFromBus.IsAutogenerated);
                    var oldSignalNameWithoutOffset = new SignalName(oldSignalNameFromBus.Signals.BusPrefix,
                        oldSignalNameFromBus.SourceObject,
                        oldSignalNameFromBus.SourceConnectionLinkId,
                        oldSignalNameFromBus.IsAutogenerated);
                    
                    // comparisonResult is assigned whether or not the new name wins; zero means
                    // the two names tie.
                    if (Utils.ShouldBeNewSignalName(newSignalNameWithoutOffset, oldSignalNameWithoutOffset,
                        tempSignalNamerPriorities, SignalNameInfo.SignalNamerPriorities, out var comparisonResult))
                    {
                        SignalNameInfo = new SignalNameInfo(tempSignalName, tempSignalNamerPriorities);
                        BusSignalWidth = tempBusSignalWidth;
                        BusSignalOffset = tempBusSignalOffset;
                    }

                    // Equal case will be covered in immediately next step
                    if (comparisonResult != 0)
                    {
                        return;
                    }
                }
                // One comparing not handled: One of the members is SignalNameFromBus and one is not
            }

            var upgradeTrialResult = TryToUpgradeBusSignalWidthAndOffset(tempBusSignalWidth, tempBusSignalOffset);

            if (upgradeTrialResult == UpgradeTrialResult.eNewValuesBetter)
            {
                SignalNameInfo = new SignalNameInfo(tempSignalName, tempSignalNamerPriorities);
            }
            else if (upgradeTrialResult == UpgradeTrialResult.eNoDifferencesFound)
            {
                TryToUpgradeSignalNameInfo(tempSignalName, tempSignalNamerPriorities);
            }
        }

        protected void TryToUpgradeSignalNameInfo(SignalName tempSignalName, SignalNamerPriorities tempSignalNamerPriorities)
        {
            // Replaces the name only when Utils ranks the candidate above the current name under
            // their priorities; width and offset are left untouched.
            if (Utils.ShouldBeNewSignalName(tempSignalName, SignalNameInfo.SignalName, tempSignalNamerPriorities, SignalNameInfo.SignalNamerPriorities, out _))
            {
                SignalNameInfo = new SignalNameInfo(tempSignalName, tempSignalNamerPriorities);
            }
        }

        /// <summary>
        /// Outcome of comparing a candidate width/offset against the current values.
        /// </summary>
        private enum UpgradeTrialResult
        {
            eNewValuesBetter,
            eNoDifferencesFound,
            eOldValuesBetter
        }

        /// <summary>
        /// A wider bus always wins; at equal width the lower offset wins. Example: current width 8
        /// offset 4, candidate 8 offset 2 gives offset 2 and eNewValuesBetter; candidate 8 offset 4
        /// gives eNoDifferencesFound; candidate 4 with any offset gives eOldValuesBetter.
        /// </summary>
        private UpgradeTrialResult TryToUpgradeBusSignalWidthAndOffset(int tempBusSignalWidth, int tempBusSignalOffset)
        {
            if (BusSignalWidth < tempBusSignalWidth)
            {
                BusSignalWidth = tempBusSignalWidth;
                BusSignalOffset = tempBusSignalOffset;

                return UpgradeTrialResult.eNewValuesBetter;
            }
            
            if (BusSignalWidth == tempBusSignalWidth)
            {
                if (BusSignalOffset > tempBusSignalOffset)
                {
                    // Width is already equal here, so only the offset needs updating.
                    BusSignalOffset = tempBusSignalOffset;

                    return UpgradeTrialResult.eNewValuesBetter;
                }
                
                if (BusSignalOffset == tempBusSignalOffset)
                {
                    return UpgradeTrialResult.eNoDifferencesFound;
                }
            }
            
            return UpgradeTrialResult.eOldValuesBetter;
        }

        #endregion

        #region Predicates for visiting
        
        /// <summary>
        /// Subclasses provide the filters used while visiting ports, power objects, net labels and
        /// cross-sheet connectors within a schematic.
        /// </summary>
        public abstract Func<Layer2Id, bool> GetPredicateToGetPorts(Layer2Id schematicId);
        public abstract Func<Layer2Id, bool> GetPredicateToGetPowerObjects(string srcNetLabelText, Layer2Id schematicId);
        public abstract Func<Layer2Id, bool> GetPredicateToGetNetLabels(string srcPowerObjectName, Layer2Id schematicId);
        public abstract Func<Layer2Id, bool> GetPredicateToGetCrossSheetConnectors(Layer2Id schematicId, HierarchyPath hierarchyPath);

        #endregion

        /// <summary>
        /// An object counts as floating if it reports itself floating or if its id was refused
        /// through RefuseObject.
        /// </summary>
        public bool ShouldBeTreatedAsFloating(ITraceObject traceObject)
        {
            if (traceObject is IFloatableObject floatableObject && floatableObject.IsFloating())
            {
                return true;
            }

            return RefusedObjectsIds.Contains(traceObject.Id);
        }
    }
}
