/*
 * Turns the sheet data objects of one schematic into design objects and keeps the model in step as
 * they are added, replaced and removed. A caller opens a transaction with StartTransaction, makes
 * Add and Remove calls that each run a command through the executor, and closes with
 * FinishTransaction; the executor is null outside a transaction, so these calls need one to be
 * open. Ids registered during the transaction limit what the auto connector may reconnect.
 * Finishing connects, stores, runs the updaters for derived properties, and returns the old linker
 * together with every affected id and its source. Project-level notices build up until
 * SchematicBuilder or CopyState takes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Commands;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils.ConnectionsArrays;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Model.ScrapCompile;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.Objects.Extensions;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using NLog;
using Rt_Schematic;
using ISchDataObject = RT_SchDataModel.ISchDataObject;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Builds the design model of one schematic from its sheet data. Each Add/Remove runs as a
    /// command inside a transaction; FinishTransaction lets the auto connector join the objects
    /// whose ids were registered, stores the changes and reports what was affected.
    /// </summary>
    public class ModelBuilder
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly SchematicData schematic;
        private readonly ObjectsAutoConnector autoConnector;
        /// <summary>
        /// Ids registered in the current transaction. The set is cleared when a transaction starts,
        /// not when one finishes.
        /// </summary>
        private readonly HashSet<Layer2Id> autoConnectObjectsIds = new HashSet<Layer2Id>();
        /// <summary>
        /// Bounding box of the data, handed to the auto connector at construction and again
        /// whenever the sheet size changes.
        /// </summary>
        private Box2 dataBBox;
        /// <summary>
        /// Null outside a transaction. Every Add and Remove, and ReconnectObjects, dereferences it,
        /// so they must run between StartTransaction and FinishTransaction.
        /// </summary>
        private CommandExecutor executor;
        /// <summary>
        /// Notices keyed by the old revision GUID, ignoring case, so a later change from the same
        /// old revision replaces the earlier notice. TakeManagedSheetSymbolsUpdates replaces this
        /// with a fresh dictionary.
        /// </summary>
        private Dictionary<string, ManagedSheetSymbolInfo> managedSheetSymbolsUpdates = new Dictionary<string, ManagedSheetSymbolInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Set when a change may alter the project structure (sheet symbols, ports, labels, power
        /// objects, sheet parameters...); SchematicBuilder takes and clears it.
        /// </summary>
        public bool PossibleProjectStructureChange { get; set; }

        /// <summary>
        /// The auto connector is sized from the sheet size and display system held by the schematic
        /// at construction; later changes reach it only through
        /// SetSchematicBoundaries(ISchDataSheet).
        /// </summary>
        public ModelBuilder(SchematicData schematic, Box2 dataBBox)
        {
            this.schematic = schematic;
            this.dataBBox = dataBBox;
            autoConnector = new ObjectsAutoConnector(schematic.SheetSizeX, schematic.SheetSizeY, schematic.GetDisplaySystem(),
                dataBBox, ConnectionsArraysManagerFactory.CreateManager(schematic));
            // Objects already in the model are put on the surface, so the first transaction
            // connects new objects to them.
            autoConnector.CollectPoints(schematic.GetObjects());
        }

        public SchematicData GetSchematicData() => schematic;

        #region Transaction

        public void StartTransaction()
        {
            // The executor receives RegisterAutoConnectObject as a callback, so ids can be
            // registered from within the executor as well as by this class.
            executor = new CommandExecutor(schematic, schematic.IdGenerator, RegisterAutoConnectObject);
            // Clearing here means ids from an earlier transaction never widen what this one may
            // reconnect.
            autoConnectObjectsIds.Clear();
        }

        /// <summary>
        /// Only ids registered here may have their connections changed by the auto connector.
        /// </summary>
        public bool RegisterAutoConnectObject(Layer2Id id) => autoConnectObjectsIds.Add(id);

        /// <summary>
        /// The order matters. Points are dropped, connections created and linked; then the pending
        /// changes reach the collectors, executor.Finish stores them, and the new linker is
        /// installed. Only after that do the property updaters run. Finally the executor is cleared
        /// for the changed ids and set to null, which ends the transaction.
        /// </summary>
        public TransactionDetails FinishTransaction()
        {
            // Taken before UpdateLinker replaces it, so both the harness updater and the returned
            // details can still see the connectivity from before this transaction.
            var oldConnectionLinker = schematic.GetConnectionLinker();
            bool IsChangeValid(Layer2Id id) => autoConnectObjectsIds.Contains(id);

            ConnectionLinker linker;
            // FinishConnectingProcess runs in finally, so the connector leaves its connecting
            // state even when a step throws; the exception then propagates before anything is
            // stored or linked.
            autoConnector.InitConnectingProcess();
            try
            {
                autoConnector.DropPoints(executor, IsChangeValid);
                autoConnector.CreateConnections(IsChangeValid, executor, schematic);
                linker = autoConnector.LinkConnections(executor, schematic);
            }
            finally
            {
                autoConnector.FinishConnectingProcess(executor);
            }

            CollectChanges();
            executor.Finish();
            schematic.UpdateLinker(linker);

            // The scrap compile reads the stored model, so it runs after the changes are stored.
            var affectedObjectsInfos = new Dictionary<Layer2Id, AffectedObjectInfo>();
            // Sources are merged with a bitwise OR. An id touched by both the scrap compile and
            // the edit handler is therefore reported once, carrying both flags.
            void AddAffected(Layer2Id id, AffectionSource source)
            {
                if (!affectedObjectsInfos.TryGetValue(id, out var info))
                {
                    affectedObjectsInfos.Add(id, info = new AffectedObjectInfo(id));
                }
                info.AffectedBy |= source;
            }
            void AddScrapCompiled(Layer2Id id) => AddAffected(id, AffectionSource.eScrapCompiler);

            // The compile mask pass runs first because the harness and port updaters are handed
            // the list of ids it fills.
            var compileMasksAffectedObjectsIds = new List<Layer2Id>();
            CompileMaskPropertiesUpdater.Update(schematic, executor, id =>
            {
                compileMasksAffectedObjectsIds.Add(id);
                AddScrapCompiled(id);
            });
            ComponentsAllPinCountsUpdater.Update(executor, AddScrapCompiled);
            HarnessPropertiesUpdater.Update(schematic, executor, compileMasksAffectedObjectsIds, oldConnectionLinker, AddScrapCompiled);
            PortsConnectedEndsUpdater.Update(schematic, executor, compileMasksAffectedObjectsIds, AddScrapCompiled);

            // Clear is called after the updaters, which were given the executor, so whatever they
            // ran through it is included in the changed ids.
            var changedIds = executor.Clear();
            foreach (var id in changedIds)
            {
                AddAffected(id, AffectionSource.eModelEditHandler);
            }
            // A null executor marks the end of the transaction; IsAllowedToRefreshConnectionModel
            // tests for this.
            executor = null;

            // The schematic is told of a change only when some id changed. Scrap-compiled ids can
            // still be reported as affected with no change notice.
            if (changedIds.Count != 0)
            {
                schematic.DataChanged();
            }

            return new TransactionDetails(oldConnectionLinker, affectedObjectsInfos.Values.ToList());
        }

        /// <summary>
        /// Keeps the name collectors and the compile masks in step with the pending changes, and
        /// flags the changes that can alter the project structure.
        /// </summary>
        private void CollectChanges()
        {
            // Without a project, changes are collected against an empty project collector, so the
            // sheet's own collectors are still updated.
            IProjectScopeObjectsCollector projectCollector = (IProjectScopeObjectsCollector)schematic.GetProject()?.ObjectsCollector
                                                             ?? new EmptyProjectScopeObjectsCollector();
            // These four lists are materialised once because they are both passed to the
            // collectors and counted below.
            var netLabels = executor.GetChanges<NetLabel>().ToList();
            var ports = executor.GetChanges<Port>().ToList();
            var powerObjects = executor.GetChanges<PowerObject>().ToList();
            var crossSheetConnectors = executor.GetChanges<CrossSheetConnector>().ToList();

            schematic.GetNetLabelsCollector().CollectChanges(netLabels, projectCollector);
            schematic.GetPortsCollector().CollectChanges(ports, projectCollector);
            schematic.GetPowerObjectsCollector().CollectChanges(powerObjects, projectCollector);
            schematic.GetCrossSheetConnectorsCollector().CollectChanges(crossSheetConnectors, projectCollector);
            schematic.GetHiddenPinsCollector().CollectChanges(executor.GetChanges<Part>(), projectCollector);
            schematic.GetCompileMasksCollector().CollectChanges(executor.GetChanges<CompileMask>());
            // Collapsed masks come through GetChangesNoConvert but feed the same compile masks
            // collector as expanded ones.
            schematic.GetCompileMasksCollector().CollectChanges(executor.GetChangesNoConvert<CompileMaskCollapsed>());

            // Sheet symbol and harness connector changes are tested only for presence. The flag is
            // only ever set here; clearing it is left to whoever takes it.
            if (netLabels.Count != 0 || ports.Count != 0 || powerObjects.Count != 0 || crossSheetConnectors.Count != 0
                || executor.GetChanges<SheetSymbol>().Any() || executor.GetChanges<HarnessConnector>().Any())
            {
                PossibleProjectStructureChange = true;
            }
        }

        /// <summary>
        /// Runs the integrity checker on the model when the checkers are switched on.
        /// </summary>
        public void Validate()
        {
            // Does nothing unless the debug adapter has integrity checkers switched on.
            if (DebugAdapter.Instance.IntegrityCheckersEnabled)
            {
                new IntegrityChecker(schematic).Check();
            }
        }

        /// <summary>
        /// Completes the first build of a sheet: a sheet saved by the old connectivity engine,
        /// whose pins and wires meet inside segments, has all its objects reconnected.
        /// </summary>
        public void DocumentBuild()
        {
            // Opens and closes its own transaction, so it must not be called while one is open,
            // because StartTransaction would replace the executor.
            if (autoConnector.IsSchematicOfOldKind(schematic))
            {
                Logger.Info("Reconnecting {0}, built by the old connectivity engine", schematic.GetFileName());
                StartTransaction();
                ReconnectObjects();
                FinishTransaction();
            }
        }

        /// <summary>
        /// Needs an open transaction. Each object is registered before it is disconnected, so the
        /// auto connector may join it again when the transaction finishes; a type with no
        /// disconnect command is only registered.
        /// </summary>
        private void ReconnectObjects()
        {
            foreach (var schematicObject in schematic.GetObjects())
            {
                RegisterAutoConnectObject(schematicObject.Id);
                var disconnectCommand = CommandsFactory.Instance.GetDisconnectCommand(schematicObject.GetType(), schematicObject.Id);
                if (disconnectCommand != null)
                {
                    executor.ExecuteCommand(disconnectCommand);
                }
            }
        }

        #endregion

        #region Schematic

        /// <summary>
        /// Any schematic-level change counts as possibly structural, so the flag is set as well as
        /// the change notice.
        /// </summary>
        public void SchematicDataChanged()
        {
            PossibleProjectStructureChange = true;
            schematic.DataChanged();
        }

        /// <summary>
        /// Copies the sheet size and custom zones onto the schematic without touching any auto
        /// connector; the instance overload adds that step.
        /// </summary>
        public static void SetSchematicBoundaries(SchematicData schematic, ISchDataSheet dataSheet)
        {
            var boundaries = dataSheet.GetBoundaries();
            schematic.SheetSizeX = boundaries.xSheet;
            schematic.SheetSizeY = boundaries.ySheet;
            schematic.CustomXZones = boundaries.xZones;
            schematic.CustomYZones = boundaries.yZones;
        }

        /// <summary>
        /// A changed sheet size or unit rebuilds the surface, so every object is reconnected
        /// against it.
        /// </summary>
        public void SetSchematicBoundaries(ISchDataSheet dataSheet)
        {
            // The old size is read first because the static overload overwrites it.
            var sizeX = schematic.SheetSizeX;
            var sizeY = schematic.SheetSizeY;
            SetSchematicBoundaries(schematic, dataSheet);
            var isSizeChanged = sizeX != schematic.SheetSizeX || sizeY != schematic.SheetSizeY;
            // The unit is stored even when the size changed. SetSheetSize already takes the
            // display system, so SetDisplaySystem is needed only when the size stayed the same.
            var isUnitChanged = schematic.ChangeDisplayUnit(dataSheet.GetDisplayUnit());
            if (isSizeChanged)
            {
                autoConnector.SetSheetSize(schematic.SheetSizeX, schematic.SheetSizeY, schematic.GetDisplaySystem(), dataBBox);
            }
            else if (isUnitChanged)
            {
                autoConnector.SetDisplaySystem(schematic.GetDisplaySystem());
            }

            // A change here rebuilds the connector's content and reconnects every object through
            // the executor, so it needs an open transaction. For example, a sheet going from 1000
            // by 800 to 1100 by 800 reconnects all objects, while an unchanged size and unit does
            // nothing.
            if (isSizeChanged || isUnitChanged)
            {
                autoConnector.ResetContent(schematic.GetObjects());
                ReconnectObjects();
            }
        }

        public void FinalizeScrapCompile() => autoConnector.FinalizeScrapCompile();

        /// <summary>
        /// Returns the first object of type T that the auto connector holds at the location, or
        /// null when there is none.
        /// </summary>
        public T FindObject<T>(Point location) where T : CoreObject =>
            autoConnector.GetObjects<T>(location, schematic.GetCoreObject).FirstOrDefault();

        /// <summary>
        /// Connectivity is refreshed only outside a transaction and only for kinds the builder
        /// models.
        /// </summary>
        public bool IsAllowedToRefreshConnectionModel(TObjectId changedObjectId) =>
            executor == null && !SchModelConsts.IgnoredObjectsTypes.Contains(changedObjectId);

        /// <summary>
        /// Hands over the collected notices and starts a new empty set, so each notice is delivered
        /// once.
        /// </summary>
        public IEnumerable<KeyValuePair<string, ManagedSheetSymbolInfo>> TakeManagedSheetSymbolsUpdates()
        {
            var updates = managedSheetSymbolsUpdates;
            managedSheetSymbolsUpdates = new Dictionary<string, ManagedSheetSymbolInfo>(StringComparer.OrdinalIgnoreCase);
            return updates;
        }

        /// <summary>
        /// A builder made again for the same sheet keeps the notices the old one had not handed on.
        /// </summary>
        public void CopyState(ModelBuilder modelBuilder)
        {
            // The flag is ORed, so a pending true from the old builder survives. The old builder's
            // updates are taken, which empties it, and they override any equal keys already here.
            PossibleProjectStructureChange |= modelBuilder.PossibleProjectStructureChange;
            foreach (var pair in modelBuilder.TakeManagedSheetSymbolsUpdates())
            {
                managedSheetSymbolsUpdates[pair.Key] = pair.Value;
            }
        }

        #endregion

        #region Remove

        /// <summary>
        /// Deletes only when the object currently returned for this id by the executor's data
        /// provider is a T; a missing id or an object of another type is left alone.
        /// </summary>
        public void Remove<T>(Layer2Id id) where T : CoreObject
        {
            if (executor.GetDataProviderMethod()(id) is T)
            {
                executor.ExecuteCommand(CommandsFactory.Instance.GetDeleteCommand<T>(id));
            }
        }

        /// <summary>
        /// Deletes the object under its own type, whatever kind it was built as.
        /// </summary>
        public void RemoveObject(Layer2Id id)
        {
            if (executor.GetDataProviderMethod()(id) is SchematicObject schematicObject)
            {
                executor.ExecuteCommand(CommandsFactory.Instance.GetDeleteCommand(schematicObject.GetType(), id));
            }
        }

        /// <summary>
        /// With deleteExisting, whatever object holds the id is deleted first under its own type.
        /// This lets, for example, a differential pair replace a parameter set that has the same
        /// id.
        /// </summary>
        private void Add(SchematicObject schematicObject, bool deleteExisting)
        {
            if (deleteExisting)
            {
                RemoveObject(schematicObject.Id);
            }
            executor.ExecuteCommand(CommandsFactory.Instance.GetAddCommand(schematicObject));
        }

        #endregion

        #region Connections

        public void AddNet(ISchDataWire wireData, Layer2Id id, bool deleteExisting) =>
            AddConnection(new Net(id), wireData, deleteExisting);

        public void AddBus(ISchDataBus busData, Layer2Id id, bool deleteExisting) =>
            AddConnection(new Bus(id), busData, deleteExisting);

        public void AddSignalHarness(ISchDataSignalHarness signalHarnessData, Layer2Id id, bool deleteExisting) =>
            AddConnection(new SignalHarness(id), signalHarnessData, deleteExisting);

        /// <summary>
        /// A wire without vertices is not added; with deleteExisting the old one is still removed.
        /// </summary>
        private void AddConnection(Connection connection, ISchDataWire wireData, bool deleteExisting)
        {
            if (deleteExisting)
            {
                RemoveObject(connection.Id);
            }
            // The vertices are converted before the emptiness check, which means an existing
            // connection is removed even when no new one is added.
            var points = wireData.GetVertices().GetPoints().Select(location => location.ToPoint()).ToList();
            if (points.Count == 0)
            {
                return;
            }
            // Data and path are set before the add command is created from the connection.
            connection.SetSchData(wireData);
            connection.SetPath(points);
            executor.ExecuteCommand(CommandsFactory.Instance.GetAddCommand(connection));
        }

        public void AddManualJunction(ISchDataJunction junctionData, Layer2Id id, bool deleteExisting)
        {
            var junction = new ManualJunction(id, junctionData.GetLocation().ToPoint());
            junction.SetSchData(junctionData);
            Add(junction, deleteExisting);
        }

        #endregion

        #region Directives and labels

        public void AddNetLabel(ISchDataNetLabel netLabelData, Layer2Id id, bool deleteExisting)
        {
            // A null text is stored as an empty name.
            var netLabel = new NetLabel(id, netLabelData.GetLocation().ToPoint(), netLabelData.GetText() ?? string.Empty);
            netLabel.SetSchData(netLabelData);
            Add(netLabel, deleteExisting);
        }

        /// <summary>
        /// An inactive marker suppresses nothing and takes no part in connectivity.
        /// </summary>
        public void AddNoErc(ISchDataNoERC noErcData, Layer2Id id, bool deleteExisting)
        {
            SchematicObject noErc;
            if (noErcData.GetIsActive())
            {
                var errorKinds = new List<RT_Workspace.TErrorKind>();
                // Tokens are split on commas, semicolons and spaces, and a token that does not
                // parse is dropped. Enum.TryParse is case-sensitive here and also accepts numeric
                // tokens.
                foreach (var token in (noErcData.GetStrErrorKindSetToSuppress() ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (Enum.TryParse(token.Trim(), out RT_Workspace.TErrorKind errorKind))
                    {
                        errorKinds.Add(errorKind);
                    }
                }
                noErc = new NoErc(id, noErcData.GetLocation().ToPoint(), errorKinds, noErcData.GetStrConnectionPairsToSuppress() ?? string.Empty, noErcData.GetSuppressAll());
            }
            else
            {
                noErc = new NoErcInactive(id);
            }
            noErc.SetSchData(noErcData);
            Add(noErc, deleteExisting);
        }

        public void AddProbe(ISchDataProbe probeData, Layer2Id id, bool deleteExisting)
        {
            var probe = new Probe(id, probeData.GetLocation().ToPoint(), DataModelUtils.CollectParameters(probeData).ToList());
            probe.SetSchData(probeData);
            Add(probe, deleteExisting);
        }

        /// <summary>
        /// A parameter set that holds a "DifferentialPair" parameter is a differential pair
        /// directive.
        /// </summary>
        public void AddParameterSetOrDifferentialPair(ISchDataParameterSet parameterSetData, Layer2Id id, bool deleteExisting)
        {
            var location = parameterSetData.GetLocation().ToPoint();
            var parameters = DataModelUtils.CollectParameters(parameterSetData).ToList();
            // Only the parameter name is tested, ignoring case; its value plays no part in the
            // choice.
            ParameterSetBase parameterSet = parameters.Any(parameter => "DifferentialPair".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase))
                ? new DifferentialPair(id, location, parameters)
                : new ParameterSet(id, location, parameters);
            parameterSet.SetSchData(parameterSetData);
            Add(parameterSet, deleteExisting);
        }

        public void AddBlanket(ISchDataBlanket blanketData, Layer2Id id, bool deleteExisting)
        {
            var vertices = blanketData.GetVertices().GetPoints().Select(location => location.ToPoint()).ToList();
            var blanket = new Blanket(id, vertices);
            blanket.SetSchData(blanketData);
            Add(blanket, deleteExisting);
        }

        public void AddCompileMask(ISchDataCompileMask compileMaskData, Layer2Id id, bool deleteExisting)
        {
            var location = compileMaskData.GetLocation().ToPoint();
            var corner = compileMaskData.GetCorner().ToPoint();
            // The box is normalised from the two corners. For example, a location of (300,100) and
            // a corner of (100,400) give a box from (100,100) to (300,400).
            var boundingBox = new Box2(Math.Min(location.X, corner.X), Math.Min(location.Y, corner.Y),
                Math.Max(location.X, corner.X), Math.Max(location.Y, corner.Y));
            // The collapsed state chooses the type, so toggling it with deleteExisting swaps the
            // object's kind under the same id.
            SchematicObject compileMask = compileMaskData.GetCollapsed()
                ? new CompileMaskCollapsed(id, boundingBox)
                : new CompileMask(id, boundingBox);
            compileMask.SetSchData(compileMaskData);
            Add(compileMask, deleteExisting);
        }

        #endregion

        #region Parts

        public void AddPart(ISchDataComponent componentData, Layer2Id id, bool deleteExisting)
        {
            // Pins keep the unique ids from their data here, because createNewPinIds is false.
            var part = new Part(id, componentData, BuildPins(componentData, false));
            Add(part, deleteExisting);
        }

        public static PartDefinition BuildPartDefinition(ISchDataComponent componentData, bool createNewPinIds)
        {
            var uniqueId = componentData.GetUniqueId();
            // A component without a unique id gets a fresh id, so two calls on the same data
            // produce definitions with different ids.
            return BuildPartDefinition(componentData, string.IsNullOrEmpty(uniqueId) ? Layer2Id.Create() : new Layer2Id(uniqueId), createNewPinIds);
        }

        /// <summary>
        /// A part definition stands outside any sheet. A component copied or imported for it keeps
        /// the unique ids of its source, so its pins take new ids when createNewPinIds is set.
        /// </summary>
        public static PartDefinition BuildPartDefinition(ISchDataComponent componentData, Layer2Id id, bool createNewPinIds)
        {
            return new PartDefinition(id, componentData, BuildPins(componentData, createNewPinIds));
        }

        /// <summary>
        /// Only the pins of the component's current part and display mode are built; pins of
        /// part 0 are shared by every part. A hidden pin joins its hidden net instead of a wire.
        /// </summary>
        private static List<Pin> BuildPins(ISchDataComponent componentData, bool createNewPinIds)
        {
            var pins = new List<Pin>();
            var currentPartId = componentData.GetCurrentPartID();
            var displayMode = componentData.GetDisplayMode();
            for (var i = 0; i < componentData.Count(); i++)
            {
                // Non-pin children are skipped. For example, with current part 2 and display mode
                // 0, pins owned by part 0 or part 2 in mode 0 are kept, while a part 1 pin or any
                // pin in mode 1 is skipped.
                if (!(componentData.GetAt(i) is ISchDataPin pinData)
                    || (pinData.GetOwnerPartId() != 0 && pinData.GetOwnerPartId() != currentPartId)
                    || pinData.GetOwnerPartDisplayMode() != displayMode)
                {
                    continue;
                }

                var uniqueId = pinData.GetUniqueId();
                // A pin with an empty unique id also gets a fresh id, even when createNewPinIds is
                // false.
                var pinId = createNewPinIds || string.IsNullOrEmpty(uniqueId) ? Layer2Id.Create() : new Layer2Id(uniqueId);
                // A null hidden net name becomes empty.
                var pin = pinData.GetIsHidden() ? new HiddenPin(pinId, pinData.GetHiddenNetName() ?? string.Empty) : new Pin(pinId);
                pin.SetSchData(pinData);
                pins.Add(pin);
            }
            return pins;
        }

        /// <summary>
        /// A port joins wires at both of its ends; the two end pins have no data of their own, so
        /// their ids are derived from the port's.
        /// </summary>
        public void AddPort(ISchDataPort portData, Layer2Id id, bool deleteExisting)
        {
            var name = portData.GetName() ?? string.Empty;
            // The first end's pin takes NextId of the port id and the second takes NextId of that,
            // so both ids follow from the port id alone; both pins carry the port name as their
            // designator.
            var locations = SchematicUtils.GetPortLocations(portData);
            var pin1 = new PinBase(SchematicUtils.NextId(id)) { Location = locations[0].Item1, Orientation = locations[0].Item2, Designator = name };
            var pin2 = new PinBase(SchematicUtils.NextId(pin1.Id)) { Location = locations[1].Item1, Orientation = locations[1].Item2, Designator = name };
            var port = new Port(id, portData.GetHarnessType() ?? string.Empty, pin1, pin2);
            port.SetSchData(portData);
            Add(port, deleteExisting);
        }

        public void AddPowerObject(ISchDataPower powerData, Layer2Id id, bool deleteExisting)
        {
            // The hot spot pin sits at the object's location, takes its text as designator, and
            // has the id NextId of the object's id.
            var powerObject = new PowerObject(id, CreateHotSpotPin(powerData, id));
            powerObject.SetSchData(powerData);
            Add(powerObject, deleteExisting);
        }

        public void AddCrossSheetConnector(ISchDataCrossSheetConnector crossSheetConnectorData, Layer2Id id, bool deleteExisting)
        {
            // Cross sheet connector data is passed where ISchDataPower is expected, so the
            // compiler proves it implements that interface.
            var crossSheetConnector = new CrossSheetConnector(id, CreateHotSpotPin(crossSheetConnectorData, id));
            crossSheetConnector.SetSchData(crossSheetConnectorData);
            Add(crossSheetConnector, deleteExisting);
        }

        private static PinBase CreateHotSpotPin(ISchDataPower powerData, Layer2Id id)
        {
            return new PinBase(SchematicUtils.NextId(id))
            {
                Location = powerData.GetLocation().ToPoint(),
                Designator = powerData.GetText() ?? string.Empty
            };
        }

        public void AddBusEntry(ISchDataBusEntry busEntryData, Layer2Id id, bool deleteExisting)
        {
            // The two endpoints sit at the entry's location and corner, with ids chained from the
            // entry's id in the same way as a port's pins.
            var endpoint1 = new BusEntryEndpoint(SchematicUtils.NextId(id)) { Location = busEntryData.GetLocation().ToPoint() };
            var endpoint2 = new BusEntryEndpoint(SchematicUtils.NextId(endpoint1.Id)) { Location = busEntryData.GetCorner().ToPoint() };
            var busEntry = new BusEntry(id, endpoint1, endpoint2);
            busEntry.SetSchData(busEntryData);
            Add(busEntry, deleteExisting);
        }

        #endregion

        #region Entry containers

        /// <summary>
        /// A managed sheet symbol that now points at another revision is noted, keyed by the
        /// revision it had, for the project's device and managed sheets analysis.
        /// </summary>
        public void AddSheetSymbol(ISchDataSheetSymbol sheetSymbolData, Layer2Id id, bool deleteExisting)
        {
            // Only sheet entry children become entries; any other child is ignored.
            var sheetEntries = new List<SheetEntry>();
            for (var i = 0; i < sheetSymbolData.Count(); i++)
            {
                if (sheetSymbolData.GetAt(i) is ISchDataSheetEntry sheetEntryData)
                {
                    sheetEntries.Add(CreateSheetEntry(sheetEntryData));
                }
            }

            var symbolType = sheetSymbolData.GetSymbolType();
            var revisionGuid = sheetSymbolData.GetRevisionGUID() ?? string.Empty;
            // Null names become empty. The index is the symbol's position in its owner container.
            var sheetSymbol = new SheetSymbol(id, sheetSymbolData.GetSheetName()?.GetText() ?? string.Empty,
                sheetSymbolData.GetSheetFileName()?.GetText() ?? string.Empty, GetIndexInOwner(sheetSymbolData), symbolType,
                revisionGuid, sheetEntries, DataModelUtils.CollectParameters(sheetSymbolData).ToList());
            sheetSymbol.SetSchData(sheetSymbolData);

            // The stored object is read before Add replaces it. For example, an old GUID of G1
            // that now reads G2 records the key G1 with G2 and the new schematic names. An empty
            // old GUID, or one that is equal ignoring case, records nothing.
            if (schematic.GetObject(id) is SheetSymbol oldSheetSymbol
                && oldSheetSymbol.GetSymbolType() == TSheetSymbolType.eManagedSheet
                && oldSheetSymbol.GetRevisionGuid().Length != 0
                && !oldSheetSymbol.GetRevisionGuid().Equals(revisionGuid, StringComparison.OrdinalIgnoreCase))
            {
                managedSheetSymbolsUpdates[oldSheetSymbol.GetRevisionGuid()] =
                    new ManagedSheetSymbolInfo(revisionGuid, sheetSymbol.GetSymbolSchematicNames());
            }
            Add(sheetSymbol, deleteExisting);
        }

        /// <summary>
        /// Replaces an existing entry with this id, then adds the new one under the given sheet
        /// symbol. The new entry's id comes from its data's unique id, not from the id parameter.
        /// </summary>
        public void AddSheetEntry(ISchDataSheetEntry sheetEntryData, Layer2Id id, Layer2Id sheetSymbolId)
        {
            if (executor.GetDataProviderMethod()(id) is SheetEntry)
            {
                executor.ExecuteCommand(CommandsFactory.Instance.GetDeleteCommand<SheetEntry>(id));
            }
            executor.ExecuteCommand(new AddSheetEntry(CreateSheetEntry(sheetEntryData), sheetSymbolId));
        }

        private static SheetEntry CreateSheetEntry(ISchDataSheetEntry sheetEntryData)
        {
            var sheetEntry = new SheetEntry(new Layer2Id(sheetEntryData.GetUniqueId()), sheetEntryData.GetHarnessType() ?? string.Empty);
            sheetEntry.SetSchData(sheetEntryData);
            return sheetEntry;
        }

        public void AddHarnessConnector(ISchDataHarnessConnector harnessConnectorData, Layer2Id id, bool deleteExisting)
        {
            var harnessEntries = new List<HarnessEntry>();
            for (var i = 0; i < harnessConnectorData.Count(); i++)
            {
                if (harnessConnectorData.GetAt(i) is ISchDataHarnessEntry harnessEntryData)
                {
                    harnessEntries.Add(CreateHarnessEntry(harnessEntryData));
                }
            }

            // The output takes the id NextId of the connector's id and shares the connector's
            // data.
            var output = new HarnessConnectorOutput(SchematicUtils.NextId(id));
            output.SetSchData(harnessConnectorData);
            // A null connector type becomes empty.
            var harnessConnector = new HarnessConnector(id, harnessConnectorData.GetConnectorType()?.GetText() ?? string.Empty, output, harnessEntries);
            harnessConnector.SetSchData(harnessConnectorData);
            Add(harnessConnector, deleteExisting);
        }

        /// <summary>
        /// Works like AddSheetEntry: any harness entry with this id is deleted, and the new entry,
        /// which takes its id from its data, is added to the given connector.
        /// </summary>
        public void AddHarnessEntry(ISchDataHarnessEntry harnessEntryData, Layer2Id id, Layer2Id harnessConnectorId)
        {
            if (executor.GetDataProviderMethod()(id) is HarnessEntry)
            {
                executor.ExecuteCommand(CommandsFactory.Instance.GetDeleteCommand<HarnessEntry>(id));
            }
            executor.ExecuteCommand(new AddHarnessEntry(CreateHarnessEntry(harnessEntryData), harnessConnectorId));
        }

        private static HarnessEntry CreateHarnessEntry(ISchDataHarnessEntry harnessEntryData)
        {
            var harnessEntry = new HarnessEntry(new Layer2Id(harnessEntryData.GetUniqueId()), harnessEntryData.GetHarnessType() ?? string.Empty);
            harnessEntry.SetSchData(harnessEntryData);
            return harnessEntry;
        }

        /// <summary>
        /// Gives the position of the object in its owner container, found by reference; a missing
        /// owner or an object not found also gives 0.
        /// </summary>
        private static int GetIndexInOwner(ISchDataObject dataObject)
        {
            if (dataObject.GetOwnerContainer() is ISchDataContainer owner)
            {
                for (var i = 0; i < owner.Count(); i++)
                {
                    // Interfaces cannot overload ==, so this is a reference comparison.
                    if (owner.GetAt(i) == dataObject)
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

        #endregion

        #region Graphics

        public void AddPolygon(ISchDataPolygon polygonData, Layer2Id id, bool deleteExisting)
        {
            // Graphics keep only their id and data; they carry no pins or points of their own.
            var polygon = new Design.Polygon(id);
            polygon.SetSchData(polygonData);
            Add(polygon, deleteExisting);
        }

        public void AddTextFrame(ISchDataTextFrame textFrameData, Layer2Id id, bool deleteExisting)
        {
            var textFrame = new TextFrame(id);
            textFrame.SetSchData((ISchDataGraphicalObject)textFrameData);
            Add(textFrame, deleteExisting);
        }

        /// <summary>
        /// Wraps any graphical data as a plain BaseObject that holds only its id and data.
        /// </summary>
        public void AddBaseObject(ISchDataGraphicalObject graphicalObjectData, Layer2Id id, bool deleteExisting)
        {
            var baseObject = new BaseObject(id);
            baseObject.SetSchData(graphicalObjectData);
            Add(baseObject, deleteExisting);
        }

        #endregion
    }
}
