/*
 * Holds one schematic sheet's in-memory model: every registered object by id, with top-level
 * objects, sheet symbols, blankets and text frames indexed separately, plus the connection linker
 * and the collectors that answer name and mask queries. AddObject and RemoveObject keep all the id
 * maps in step, and complex objects also register their children as core objects. The public copy
 * constructor duplicates objects and collectors into an independent copy, reduced by default. The
 * protected one shares every map and collector by reference. Parameters, sheet size, grid and
 * display units feed the sheet-number, bounds and tolerance queries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Core.Router;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Data.Project.Harness;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    [DebuggerDisplay("{GetFileName()}")]
    public partial class SchematicData : CoreObject, IMaskingDataProvider, IDataProvider, IComplexObject<SchematicObject>, IRouteCanvas, IParameterContainer, IFieldObjectsContainer
    {
        /// <summary>
        /// Every object registered on the sheet by id, including children of complex objects, which
        /// never enter schObjects; GetCoreObject searches this map.
        /// </summary>
        private readonly Dictionary<Layer2Id, CoreObject> coreObjects = new Dictionary<Layer2Id, CoreObject>();
        /// <summary>
        /// Top-level objects only, as passed to AddObject; each id here also appears in
        /// coreObjects.
        /// </summary>
        private readonly Dictionary<Layer2Id, SchematicObject> schObjects = new Dictionary<Layer2Id, SchematicObject>();
        /// <summary>
        /// Typed indexes over the top-level objects, filled by AddObjectInternal and emptied by
        /// RemoveObject; ConcurrentDictionary.Values returns a snapshot copy, so GetSheetSymbols
        /// and GetBlankets hand out collections that later edits do not change.
        /// </summary>
        private readonly ConcurrentDictionary<Layer2Id, SheetSymbol> sheetSymbols = new ConcurrentDictionary<Layer2Id, SheetSymbol>();
        private readonly ConcurrentDictionary<Layer2Id, Blanket> blankets = new ConcurrentDictionary<Layer2Id, Blanket>();
        private readonly ConcurrentDictionary<Layer2Id, TextFrame> textFrames = new ConcurrentDictionary<Layer2Id, TextFrame>();
        private ConnectionLinker connectionLinker;
        private readonly NetLabelsCollector netLabelsCollector;
        private readonly CrossSheetConnectorsCollector crossSheetConnectorsCollector;
        private readonly PortsCollector portsCollector;
        private readonly PowerObjectsCollector powerObjectsCollector;
        private readonly CompileMasksCollector compileMasksCollector;
        private readonly HiddenPinsCollector hiddenPinsCollector;
        private string filePath;
        private string name;
        private TUnitSystem displaySystem;

        public ISchDataSheet SchData { get; }
        /// <summary>
        /// States whether the schematic is in a <see cref="SchematicDataState.Reduced"/> or a <see cref="SchematicDataState.Complete"/> state.<br/>
        /// See <see cref="SchematicDataState"/> for more info.
        /// </summary>
        public SchematicDataState State { get; set; }

        /// <summary>
        /// The state that the original schematic data owner is in.
        /// Always will be the same as <see cref="State"/> for the original schematic data owner because no state switching is performed for it.
        /// Never <see cref="SchematicDataState.Reduced"/> for a shallow copy schematic data owner because for a shallow copy object only <see cref="SchematicDataState.CompleteWithShallowCopy"/> state is available, which indicates that the original object is in <see cref="SchematicDataState.Complete"/> state.
        /// </summary>
        public virtual SchematicDataState OriginalState => State;

        public string SchHandle { get; set; }
        public Guid SchDataInstanceId { get; set; } = Guid.NewGuid();
        public int SheetSizeX { get; set; }
        public int SheetSizeY { get; set; }
        public bool SnapGridOn { get; set; }
        public int SnapGridSize { get; set; }
        public int CustomXZones { get; set; }
        public int CustomYZones { get; set; }

        /// <summary>
        /// Sets during placement process and may not be in a shape of the final <see cref="SchematicDataState"/>.
        /// Useful for logging purposes. Avoid modifying/using it in further processing.
        /// </summary>
        public bool IsDeviceSheet { get; set; }

        /// <summary>
        /// When schematic sheet or project was closed.
        /// </summary>
        public bool IsClosing { get; set; }

        /// <summary>
        /// Last known schematic document revision computed during loading. Empty string when not set.
        /// </summary>
        public string RevisionGuid { get; set; } = string.Empty;

        /// <summary>
        /// Provides object ids generation for a new <see cref="SchematicObject"/>(s) created during interactive editing session for this schematic.
        /// </summary>
        public IIdGenerator IdGenerator { get; }
        /// <summary>
        /// Wrapped in a new SchematicHarnessDefinitionsStatic by both copy constructors, so each
        /// sheet instance gets its own definitions object.
        /// </summary>
        public SchematicHarnessDefinitionsStatic HarnessDefinitions { get; }

        /// <summary>
        /// Routing bounds run from the origin to the sheet size inclusive, the same box as
        /// IsInRange and GetBoundingBox, and the grid is the snap grid size whether or not
        /// SnapGridOn is set.
        /// </summary>
        public int Grid => SnapGridSize;

        public int MinX => 0;

        public int MaxX => SheetSizeX;

        public int MinY => 0;

        public int MaxY => SheetSizeY;

        /// <summary>
        /// The last moment that schematic data was changed relative to <see cref="DateTime.UtcNow"/>.
        /// </summary>
        public DateTime LastChangeTime { get; private set; } = DateTime.UtcNow;

        /// <remarks>
        /// This property should be updated only through <see cref="Melnotro.Sch.Core.Design.SchematicDataUpdater.UpdateReuseBlocksInfosContainer"/> and <see cref="Melnotro.Sch.Core.Design.SchematicDataUpdater.UpdateReuseBlocksInfosContainerIfRequired"/> methods.<br/>
        /// Value should align with the original <see cref="ReuseBlocksManager"/> instance.
        /// </remarks>
        public ReuseBlocksInfosContainer ReuseBlocksInfosContainer { get; set; } = ReuseBlocksInfosContainer.Empty;

        /// <remarks>
        /// This property should be updated only through <see cref="Melnotro.Sch.Core.Design.SchematicDataUpdater.UpdateUniqueIdMappingInfos{T}"/> method.
        /// </remarks>
        public IReadOnlyList<UniqueIdMappingInfo> UniqueIdMappingInfos { get; set; } = UniqueIdConsistencyStrategyExt.EmptyMappingInfos;

        /// <inheritdoc cref="SchData.GetParameters"/>
        public IReadOnlyList<Parameter> Parameters { get; private set; }

        /// <summary>
        /// Filled by SetParameters with the parameter named SheetNumber, or with a new empty
        /// parameter when there is none.
        /// </summary>
        public Parameter SheetNumberParameter { get; private set; }

        #region Constructors

        /// <summary>
        /// Passes null in the harness definitions position that SchematicDataPlaceholder fills with
        /// its shared empty set.
        /// </summary>
        public SchematicData(Layer2Id id, ISchDataSheet schData, IIdGenerator idGenerator, string filePath) : this(id, schData, idGenerator, filePath, null)
        {
        }

        /// <summary>
        /// Builds an independent copy in the given state: each object is copied with MakeCopy and
        /// registered through AddObject, so the copy owns its own maps and objects, and the linker
        /// and collectors are built from the source's rather than shared.
        /// </summary>
        public SchematicData(SchematicData schematicData, SchematicDataState state = SchematicDataState.Reduced) : base(schematicData)
        {
            SchData = schematicData.SchData;
            SchDataInstanceId = schematicData.SchDataInstanceId;
            Parameters = schematicData.Parameters;
            SheetNumberParameter = schematicData.SheetNumberParameter;

            State = state;
            SchHandle = schematicData.SchHandle;
            IdGenerator = schematicData.IdGenerator;

            // Objects go in through AddObject so the typed indexes, complex-object children and
            // ownership are set up exactly as for freshly added objects.
            foreach (SchematicObject obj in schematicData.schObjects.Values)
            {
                AddObject(obj.MakeCopy());
            }

            // The linker copy is tied to this instance and is created after the object copies are
            // registered.
            connectionLinker = new ConnectionLinker(schematicData.connectionLinker, this);

            netLabelsCollector = new NetLabelsCollector(schematicData.netLabelsCollector);
            crossSheetConnectorsCollector = new CrossSheetConnectorsCollector(schematicData.crossSheetConnectorsCollector);
            portsCollector = new PortsCollector(schematicData.portsCollector);
            powerObjectsCollector = new PowerObjectsCollector(schematicData.powerObjectsCollector);
            compileMasksCollector = new CompileMasksCollector(schematicData.compileMasksCollector);
            hiddenPinsCollector = new HiddenPinsCollector(schematicData.hiddenPinsCollector);

            filePath = schematicData.filePath;
            name = schematicData.name;
            displaySystem = schematicData.displaySystem;
            HarnessDefinitions = new SchematicHarnessDefinitionsStatic(schematicData.HarnessDefinitions.HarnessDefs);

            SheetSizeX = schematicData.SheetSizeX;
            SheetSizeY = schematicData.SheetSizeY;
            SnapGridOn = schematicData.SnapGridOn;
            SnapGridSize = schematicData.SnapGridSize;
            CustomXZones = schematicData.CustomXZones;
            CustomYZones = schematicData.CustomYZones;

            ReuseBlocksInfosContainer = ReuseBlocksInfosContainer.CopyIfRequired(schematicData.ReuseBlocksInfosContainer);

            CopyData(schematicData);
        }

        /// <summary>
        /// Creates a view that shares the source's object maps, typed indexes, linker and
        /// collectors by reference, so adding or removing objects through either instance is
        /// visible in both; only the owner, state and scalar settings belong to this instance.
        /// </summary>
        protected SchematicData(SchematicData schematicData, ProjectData projectOwner, SchematicDataState state) : base(schematicData)
        {
            SetOwner(projectOwner);
            SchData = schematicData.SchData;
            SchDataInstanceId = schematicData.SchDataInstanceId;
            Parameters = schematicData.Parameters;
            SheetNumberParameter = schematicData.SheetNumberParameter;

            State = state;
            SchHandle = schematicData.SchHandle;
            IdGenerator = schematicData.IdGenerator;

            // Assigning the readonly maps here replaces the empty dictionaries from the field
            // initializers with the source's instances.
            coreObjects = schematicData.coreObjects;
            schObjects = schematicData.schObjects;
            sheetSymbols = schematicData.sheetSymbols;
            blankets = schematicData.blankets;
            textFrames = schematicData.textFrames;

            // Shared by reference here, but UpdateLinker later swaps only this instance's field,
            // leaving the source on its previous linker.
            connectionLinker = schematicData.connectionLinker;
            netLabelsCollector = schematicData.netLabelsCollector;
            crossSheetConnectorsCollector = schematicData.crossSheetConnectorsCollector;
            portsCollector = schematicData.portsCollector;
            powerObjectsCollector = schematicData.powerObjectsCollector;
            compileMasksCollector = schematicData.compileMasksCollector;
            hiddenPinsCollector = schematicData.hiddenPinsCollector;

            filePath = schematicData.filePath;
            name = schematicData.name;
            displaySystem = schematicData.displaySystem;
            HarnessDefinitions = new SchematicHarnessDefinitionsStatic(schematicData.HarnessDefinitions.HarnessDefs);

            SheetSizeX = schematicData.SheetSizeX;
            SheetSizeY = schematicData.SheetSizeY;
            SnapGridOn = schematicData.SnapGridOn;
            SnapGridSize = schematicData.SnapGridSize;
            CustomXZones = schematicData.CustomXZones;
            CustomYZones = schematicData.CustomYZones;

            // Taken as is, unlike the independent copy, which passes the source's container
            // through CopyIfRequired.
            ReuseBlocksInfosContainer = schematicData.ReuseBlocksInfosContainer;

            CopyData(schematicData);
        }

        /// <summary>
        /// Copies IsDeviceSheet and RevisionGuid, which neither copy constructor sets itself; both
        /// constructors call it as their last step.
        /// </summary>
        public void CopyData(SchematicData other)
        {
            IsDeviceSheet = other.IsDeviceSheet;
            RevisionGuid = other.RevisionGuid;
        }

        #endregion Constructors

        #region Objects

        public CoreObject GetCoreObject(Layer2Id id)
        {
            coreObjects.TryGetValue(id, out var obj);
            return obj;
        }

        /// <summary>
        /// Returns null both when the id is unknown and when the object is not a T.
        /// </summary>
        public T GetCoreObject<T>(Layer2Id id) where T : CoreObject
        {
            coreObjects.TryGetValue(id, out var obj);
            return obj as T;
        }

        public IEnumerable<T> GetCoreObjectsByType<T>() where T : CoreObject
        {
            // The iterator body runs only on enumeration, so the snapshot from GetCoreObjects is
            // taken on the first MoveNext, not when this method is called.
            foreach (var obj in GetCoreObjects())
            {
                if (obj is T item)
                {
                    yield return item;
                }
            }
        }

        public IEnumerable<CoreObject> GetCoreObjects()
        {
            // Copying the values lets callers add or remove objects while iterating without
            // invalidating the enumerator.
            return new List<CoreObject>(coreObjects.Values);
        }
       
        public SchematicObject GetObject(Layer2Id id)
        {
            schObjects.TryGetValue(id, out var obj);
            return obj;
        }

        public T GetObject<T>(Layer2Id id) where T : SchematicObject
        {
            schObjects.TryGetValue(id, out var obj);
            return obj as T;
        }

        /// <summary>
        /// Filters lazily over a snapshot of top-level objects, as GetCoreObjectsByType does;
        /// children of complex objects are not searched.
        /// </summary>
        public IEnumerable<T> GetObjectsByType<T>() where T : SchematicObject
        {
            foreach (var obj in GetObjects())
            {
                if (obj is T item)
                {
                    yield return item;
                }
            }
        }

        public IEnumerable<SchematicObject> GetObjects()
        {
            return new List<SchematicObject>(schObjects.Values);
        }

        public IEnumerable<SheetSymbol> GetSheetSymbols()
        {
            return sheetSymbols.Values;
        }

        public IEnumerable<SheetSymbol> GetSheetSymbols(bool useCompileMask)
        {
            // With the mask applied, symbols for which IsMasked returns true are dropped; the
            // filter runs lazily over the values snapshot.
            return useCompileMask ? sheetSymbols.Values.Where(ss => !IsMasked(ss)) : GetSheetSymbols();
        }

        public IEnumerable<Blanket> GetBlankets()
        {
            return blankets.Values;
        }

        public ConnectionLinker GetConnectionLinker()
        {
            return connectionLinker;
        }

        /// <summary>
        /// Replaces only this instance's reference; a shallow copy that shared the previous linker
        /// keeps it.
        /// </summary>
        public void UpdateLinker(ConnectionLinker linker)
        {
            connectionLinker = linker;
        }

        public ConnectionLink GetConnectionLink(Layer2Id connectionId)
        {
            return connectionLinker.GetConnectionLink(connectionId);
        }

        public IEnumerable<ConnectionLink> GetConnectionLinksByType(ConnectionType connectionsType)
        {
            return connectionLinker.GetConnectionLinksByType(connectionsType);
        }

        public IEnumerable<ConnectionLink> GetConnectionLinks()
        {
            return connectionLinker.GetConnectionLinks();
        }

        public NetLabelsCollector GetNetLabelsCollector()
        {
            return netLabelsCollector;
        }

        public CrossSheetConnectorsCollector GetCrossSheetConnectorsCollector()
        {
            return crossSheetConnectorsCollector;
        }

        public PortsCollector GetPortsCollector()
        {
            return portsCollector;
        }

        public PowerObjectsCollector GetPowerObjectsCollector()
        {
            return powerObjectsCollector;
        }

        public CompileMasksCollector GetCompileMasksCollector()
        {
            return compileMasksCollector;
        }

        public HiddenPinsCollector GetHiddenPinsCollector()
        {
            return hiddenPinsCollector;
        }

        public string GetFilePath() => filePath;

        public string GetFileName() => PathHelper.GetFileName(filePath);

        public string GetName() => name;

        public TUnitSystem GetDisplaySystem()
        {
            return displaySystem;
        }

        /// <summary>
        /// Follows the display unit system, so a successful ChangeDisplayUnit changes the tolerance
        /// too.
        /// </summary>
        public int GetConnectivityTolerance()
        {
            return displaySystem.GetConnectivityTolerance();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on an id already registered; AddObjectInternal
        /// runs first, so coreObjects is updated before schObjects is touched.
        /// </summary>
        public void AddObject(SchematicObject obj)
        {
            AddObjectInternal(obj);
            schObjects.Add(obj.Id, obj);
        }

        /// <summary>
        /// Registers the object in coreObjects and in at most one typed index, adds a complex
        /// object's children to coreObjects only, then makes this sheet the object's owner. TryAdd
        /// on the typed indexes ignores repeats, but coreObjects.Add throws on any repeated id,
        /// child ids included.
        /// </summary>
        private void AddObjectInternal(CoreObject obj)
        {
            coreObjects.Add(obj.Id, obj);
            if (obj is SheetSymbol s)
            {
                sheetSymbols.TryAdd(s.Id, s);
            }
            else if (obj is Blanket b)
            {
                blankets.TryAdd(b.Id, b);
            }
            else if (obj is TextFrame t)
            {
                textFrames.TryAdd(t.Id, t);
            }

            if (obj is IComplexObject<CoreObject> complexObject)
            {
                foreach (var child in complexObject.GetObjects())
                {
                    coreObjects.Add(child.Id, child);
                }
            }
            obj.SetOwner(this);
        }

        /// <summary>
        /// Returns the removed top-level object, or null when the id is not in schObjects, in which
        /// case nothing else changes.
        /// </summary>
        public SchematicObject RemoveObject(Layer2Id id)
        {
            schObjects.TryGetValue(id, out var obj);
            schObjects.Remove(id);
            if (obj != null)
            {
                coreObjects.Remove(obj.Id);
                if (obj is SheetSymbol)
                {
                    sheetSymbols.TryRemove(obj.Id, out _);
                }
                else if (obj is Blanket)
                {
                    blankets.TryRemove(obj.Id, out _);
                }
                else if (obj is TextFrame)
                {
                    textFrames.TryRemove(obj.Id, out _);
                }
            }

            // Children are found by scanning every core object for an OwnerObject equal to the
            // removed object, so the cost grows with the sheet's object count.
            if (obj is IComplexObject<CoreObject> complexObject)
            {
                // Ids are collected first because removing from a Dictionary while enumerating it
                // throws InvalidOperationException.
                var remove = new List<Layer2Id>();
                foreach (var pair in coreObjects)
                {
                    if (pair.Value.OwnerObject == complexObject)
                    {
                        remove.Add(pair.Value.Id);
                    }
                }
                foreach (var objId in remove)
                {
                    coreObjects.Remove(objId);
                }
            }

            return obj;
        }

        /// <summary>
        /// Replaces an object by id; if the id was unknown, the removal does nothing and the object
        /// is simply added.
        /// </summary>
        public void UpdateObject(SchematicObject schObject)
        {
            RemoveObject(schObject.Id);
            AddObject(schObject);
        }

        /// <summary>
        /// Return true if any power object has <paramref name="nameToCheck"/> as its name.
        /// </summary>
        public bool HasAnyPowerObjectWithGivenName(string nameToCheck)
        {
            return powerObjectsCollector.Occurrences.ContainsKey(nameToCheck);
        }

        /// <summary>
        /// Return true if any <see cref="PinBase"/> has <paramref name="nameToCheck"/> as its hidden net name.
        /// </summary>
        public bool HasAnyHiddenPinWithGivenHiddenNetName(string nameToCheck)
        {
            return hiddenPinsCollector.Occurrences.ContainsKey(nameToCheck);
        }

        #endregion Objects

        /// <summary>
        /// The name is recomputed from the new path so GetName stays in step with GetFilePath;
        /// harness definitions are refreshed afterwards.
        /// </summary>
        public void SetFilePath(string filePath)
        {
            this.filePath = filePath;
            name = PathHelper.GetFileNameWithoutExtension(filePath);

            // RefreshHarnessFilePath handles the same update of harness definitions from this.HarnessDefinitions if harness is in reduced state.
            HarnessDefinitions?.RefreshHarnessFilePath();
        }

        public void SetParameters(IReadOnlyList<Parameter> parameters)
        {
            Parameters = parameters;

            // Matched case-insensitively, so sheetnumber or SHEETNUMBER also qualifies, and the
            // first match wins; every element needs a non-null Name.
            var sheetNumberParameter = parameters.FirstOrDefault(parameter => parameter.Name.Equals("SheetNumber", StringComparison.OrdinalIgnoreCase));
            if (sheetNumberParameter is not null)
            {
                SheetNumberParameter = sheetNumberParameter;
            }
            else
            {
                // With no such parameter an empty one is created, so after this call
                // SheetNumberParameter is not null and GetSheetNumber can read its Value.
                var sdParameter = new SchDataParameter(null, Rt_Schematic.TObjectId.eParameter);
                SheetNumberParameter = DataModelUtils.CreateParameter(sdParameter, string.Empty, string.Empty, string.Empty);
            }
        }


        /// <summary>
        /// Returns sheet number defined in the <see cref="SheetNumberParameter"/>.
        /// If the parameter contains an asterisk, returns an empty string.
        /// </summary>
        public string GetSheetNumber()
        {
            var value = SheetNumberParameter.Value;
            if (value.IsAsterisk())
            {
                value = string.Empty;
            }
            return value;
        }

        /// <summary>
        /// Returns true only when the unit system actually changes; passing a unit that maps to the
        /// current system returns false and leaves the state alone.
        /// </summary>
        public bool ChangeDisplayUnit(Rt_Schematic.TUnit displayUnit)
        {
            var newDisplaySystem = displayUnit.ToUnitSystem();
            if (displaySystem != newDisplaySystem)
            {
                displaySystem = newDisplaySystem;
                return true;
            }

            return false;
        }

        public bool IsMasked(Junction junction) => compileMasksCollector.IsMasked(junction);

        public bool IsMasked(Segment segment) => compileMasksCollector.IsMasked(segment);

        /// <summary>
        /// The CoreObject and ConnectionLink overloads pass GetCoreObject so the collector can
        /// resolve ids against this sheet's objects.
        /// </summary>
        public bool IsMasked(CoreObject coreObject) => compileMasksCollector.IsMasked(coreObject, GetCoreObject);

        public bool IsMasked(PinBase pinBase) => compileMasksCollector.IsMasked(pinBase);

        public bool IsMasked(DirectiveObject directiveObject) => compileMasksCollector.IsMasked(directiveObject);

        public bool IsMasked(SchematicObject obj) => compileMasksCollector.IsMasked(obj);

        public bool IsMasked(ConnectionLink connectionLink) => compileMasksCollector.IsMasked(connectionLink, GetCoreObject);

        /// <summary>
        /// Stamps LastChangeTime in UTC and forwards to the owning project; when the owner is not a
        /// ProjectData, only the timestamp changes.
        /// </summary>
        public void DataChanged()
        {
            LastChangeTime = DateTime.UtcNow;
            GetProject()?.ProjectDataChanged();
        }

        public ProjectData GetProject()
        {
            return OwnerObject as ProjectData;
        }

        /// <summary>
        /// Bounds are inclusive: on a 1000 by 800 sheet, (0, 0) and (1000, 800) are in range, while
        /// (1001, 0) and (0, -1) are not.
        /// </summary>
        public bool IsInRange(int x, int y)
        {
            return x >= 0 && y >= 0 && x <= SheetSizeX && y <= SheetSizeY;
        }

        public Box2 GetBoundingBox() => new Box2(0, 0, SheetSizeX, SheetSizeY);

        public IEnumerable<ICanvasObject> GetFieldObjects()
        {
            return Parameters;
        }

        /// <summary>
        /// Linear search over Parameters; returns null when no parameter has the id.
        /// </summary>
        public ICanvasObject GetFieldObject(Layer2Id id)
        {
            return Parameters.FirstOrDefault(p => p.Id == id);
        }

        public bool HasAnyTextsWithLinks()
        {
            return textFrames.Values.Any(t => t.HasAnyLinks());
        }

        /// <summary>
        /// Sums link counts per object id over every text frame that has links. For example, frames
        /// giving {A: 2} and {A: 1, B: 3} produce {A: 3, B: 3}.
        /// </summary>
        public Dictionary<TWorkspaceObjectId, int> GetLinksInTextFrameCountByObjectId()
        {
            var result = new Dictionary<TWorkspaceObjectId, int>();
            foreach (var textFrame in textFrames.Values.Where(t => t.HasAnyLinks()))
            {
                foreach (var countEntry in textFrame.GetLinksCountByObjectId())
                {
                    if (result.ContainsKey(countEntry.Key))
                    {
                        result[countEntry.Key] += countEntry.Value;
                    }
                    else
                    {
                        result[countEntry.Key] = countEntry.Value;
                    }
                }
            }
            return result;
        }


    }
}
