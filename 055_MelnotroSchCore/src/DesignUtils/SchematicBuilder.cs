/*
 * Keeps a layer-2 schematic model in step with a schematic data sheet by turning added, updated
 * and deleted sheet objects into calls on a ModelBuilder. Build creates the SchematicData from a
 * sheet and runs a first pass. Later edits go through ProcessObjectsSynchronized, which applies a
 * SchProcessAction in one model transaction and then, in a second transaction, re-applies the
 * ports, sheet entries, harness entries and connections that the first pass marked as affected.
 * The transaction details travel between the two passes on the process object, so ProcessObjects
 * must run before PostProcessObjects. Child objects such as pins, parameters and designators are
 * handled by rebuilding their owning container, and the forSpatialAnalysis flag changes how wires
 * are compared and whether ownership is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.Core.Interfaces;
using NLog;
using Rt_Schematic;
using ISchDataObject = RT_SchDataModel.ISchDataObject;
using ISchDataContainer = Melnotro.Sch.Interfaces.Objects.ISchDataContainer;
using ISchDataNetLabel = Melnotro.Sch.Interfaces.Objects.ISchDataNetLabel;
using ISchDataVertices = RT_SchDataModel.ISchDataVertices;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Each instance owns one ModelBuilder for one SchematicData; instances come only from Build or
    /// Create because the constructor is private.
    /// </summary>
    public class SchematicBuilder
    {
        #region Static

        /// <summary>
        /// Shared NLog logger for the class; the add and remove switches report unknown object
        /// types through it instead of throwing.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared empty result handed out when post-processing collects no owner containers, so
        /// callers always receive a non-null list and nothing is allocated in that case.
        /// </summary>
        private static readonly IReadOnlyList<SCHInterfaces.IBasicContainer> EmptyScrapCompiledObjects = new List<SCHInterfaces.IBasicContainer>();

        #endregion

        /// <summary>
        /// All model changes go through this builder, which also carries the transaction,
        /// validation and auto-connect registration used by every processing path.
        /// </summary>
        private readonly ModelBuilder modelBuilder;
        /// <summary>
        /// When true, wires are compared using the vertex state of their compiled owner instead of
        /// the data vertices, and objects skip the check that they sit inside the sheet's container
        /// chain.
        /// </summary>
        private readonly bool forSpatialAnalysis;

        /// <summary>
        /// The bounding box passed in is handed to the new ModelBuilder together with the
        /// schematic.
        /// </summary>
        private SchematicBuilder(SchematicData schematic, Box2 dataBBox, bool forSpatialAnalysis)
        {
            modelBuilder = new ModelBuilder(schematic, dataBBox);
            this.forSpatialAnalysis = forSpatialAnalysis;
        }

        /// <summary>
        /// Builds a fresh model for a sheet. The SchematicData is filled from the sheet's id,
        /// handle, snap grid and reuse block info, then display unit and boundaries are set. After
        /// that the sheet's objects are processed, the requested state is applied through
        /// SchematicStateProcessor, and DocumentBuild runs last.
        /// </summary>
        public static SchematicBuilder Build(string documentFullPath, ISchDataSheet dataSheet,
            IIdGenerator idGenerator, SchematicDataState state)
        {
            var schematic = new SchematicData(new Layer2Id(dataSheet.GetUniqueId()), dataSheet, idGenerator,
                documentFullPath)
            {
                SchHandle = dataSheet.GetHandle(),
                SnapGridOn = dataSheet.GetSnapGridOn(),
                SnapGridSize = dataSheet.GetSnapGridSize(),
                ReuseBlocksInfosContainer = ReuseBlocksInfosContainerBuilder.Build(dataSheet)
            };
            // Display unit and boundaries are set before Create, which reads the schematic's
            // bounding box when it sets up the ModelBuilder.
            schematic.ChangeDisplayUnit(dataSheet.GetDisplayUnit());
            ModelBuilder.SetSchematicBoundaries(schematic, dataSheet);
            var result = Create(schematic);
            
            // The action is built from the whole sheet and processed through the default overload,
            // so post-processing here does not run in full mode.
            var process = new SchProcessAction(dataSheet);
            result.ProcessObjectsSynchronized(process);
            // The state processor works on the schematic only after the first object pass, and
            // DocumentBuild is called only after both.
            new SchematicStateProcessor(schematic).ChangeStateAndProcess(state);
            
            result.modelBuilder.DocumentBuild();
            
            return result;
        }

        /// <summary>
        /// Wraps an existing SchematicData without processing anything; the bounding box is read
        /// from the schematic at this moment.
        /// </summary>
        public static SchematicBuilder Create(SchematicData schematic, bool forSpatialAnalysis = false)
        {
            return new SchematicBuilder(schematic, schematic.GetBoundingBox(), forSpatialAnalysis);
        }
        
        /// <summary>
        /// Applies an action and discards the list of scrap compiled owners; fullPostProcess widens
        /// the second pass to connections touched by model edits.
        /// </summary>
        public void ProcessObjectsSynchronized(SchProcessAction process, bool fullPostProcess = false)
        {
            ProcessObjectsSynchronized(process, out _, fullPostProcess);
        }
        
        /// <summary>
        /// Applies an action without full post-processing and returns the owner containers of the
        /// ports and entries the second pass rebuilt, or the shared empty list.
        /// </summary>
        public void ProcessObjectsSynchronized(SchProcessAction process, out IReadOnlyList<SCHInterfaces.IBasicContainer> scrapCompiledObjects)
        {
            ProcessObjectsSynchronized(process, out scrapCompiledObjects, false);
        }
        
        /// <summary>
        /// Both passes run back to back: the first stores its transaction details on the process,
        /// and the second takes them.
        /// </summary>
        private void ProcessObjectsSynchronized(SchProcessAction process, out IReadOnlyList<SCHInterfaces.IBasicContainer> scrapCompiledObjects, bool fullPostProcess)
        {
            ProcessObjects(process);
            PostProcessObjects(process, out scrapCompiledObjects, fullPostProcess);
        }

        /// <summary>
        /// Runs deletions first, then updates with deleteExisting true so existing model objects
        /// are replaced, then additions with deleteExisting false, all inside one model
        /// transaction.
        /// </summary>
        private void ProcessObjects(SchProcessAction process)
        {
            modelBuilder.StartTransaction();
            foreach (var removedObject in process.Deleted)
            {
                RemoveObjectInternal(removedObject);
            }

            foreach (var updatedObject in process.Updated)
            {
                UpdateObjectInternal(updatedObject, true);
            }

            foreach (var updatedObject in process.Added)
            {
                UpdateObjectInternal(updatedObject, false);
            }

            // The finished transaction's details are stored on the process, so PostProcessObjects
            // can read which objects were affected and by which source.
            process.SetTransactionDetails(modelBuilder.FinishTransaction());
            
            // Validation runs after the transaction is closed and covers the model as left by all
            // three loops.
            modelBuilder.Validate();
        }
        
        /// <summary>
        /// Second pass: works out which unique ids need re-applying, then walks the sheet's objects
        /// and updates only those ids, collecting the owners of touched ports and entries.
        /// </summary>
        private void PostProcessObjects(SchProcessAction process, out IReadOnlyList<SCHInterfaces.IBasicContainer> scrapCompiledObjects, bool fullPostProcess)
        {
            List<SCHInterfaces.IBasicContainer> scrapCompiledObjectsTemp = null;
            // Set first so that every early return leaves the out parameter holding the shared
            // empty list.
            scrapCompiledObjects = EmptyScrapCompiledObjects;
            var schematic = GetSchematicData();
            var dataSheet = schematic.SchData;
            // A schematic without sheet data has nothing to walk; in that case the transaction
            // details are left on the process without being taken.
            if (dataSheet == null)
            {
                return;
            }
            
            // The HashSet constructor enumerates the lazy iterator in full here, before the second
            // transaction starts, and drops any repeated ids.
            var objectsToPostProcessIds = new HashSet<string>(GetObjectsToPostProcessUniqueIds(schematic, process.TakeTransactionDetails(), fullPostProcess));
            
            if (objectsToPostProcessIds.Count == 0)
            {
                return;
            }

            // Collects owner containers lazily: null owners are skipped and the list is created
            // only for the first real owner, so a pass that finds no owners keeps the shared empty
            // list.
            void AddScrapCompiledObject(SCHInterfaces.IBasicContainer scrapCompiledObject)
            {
                if (scrapCompiledObject == null)
                {
                    return;
                }

                if (scrapCompiledObjectsTemp == null)
                {
                    scrapCompiledObjectsTemp = new List<SCHInterfaces.IBasicContainer>();
                }

                scrapCompiledObjectsTemp.Add(scrapCompiledObject);
            }
            
            modelBuilder.StartTransaction();
            // Only top-level sheet objects are enumerated. Entries are reached through their
            // harness connector or sheet symbol, while nets, buses, signal harnesses and ports are
            // matched directly.
            foreach (var objectData in dataSheet.GetObjects<ISchDataObject>())
            {
                switch (objectData.GetObjectID())
                {
                    // Contained entries are re-applied with deleteExisting true and their owner is
                    // reported as scrap compiled; the container itself is not updated here.
                    case TObjectId.eObjectIdHarnessConnectorSchObjectId:
                    case TObjectId.eObjectIdSheetSymbolSchObjectId:
                        if (objectData is ISchDataContainer container)
                        {
                            foreach (var containedObjectData in container.GetObjects<ISchDataBasicEntry>())
                            {
                                if (objectsToPostProcessIds.Contains(containedObjectData.GetUniqueId()))
                                {
                                    UpdateObjectInternal(containedObjectData, true);
                                    AddScrapCompiledObject(containedObjectData.GetOwner() as SCHInterfaces.IBasicContainer);
                                }
                            }
                        }
                        break;
                    
                    // Nets, buses and signal harnesses are re-applied when listed. In the id
                    // gathering such ids come only from connection links, which requires full
                    // mode. No owner is collected for them.
                    case TObjectId.eObjectIdNetSchObjectId:
                    case TObjectId.eObjectIdBusSchObjectId:
                    case TObjectId.eObjectIdSignalHarnessSchObjectId:
                        if (objectsToPostProcessIds.Contains(objectData.GetUniqueId()))
                        {
                            UpdateObjectInternal(objectData, true);
                        }
                        break;
                    
                    // A listed port is re-applied, and its owner is reported to the caller when it
                    // is a compiled container.
                    case TObjectId.eObjectIdPortSchObjectId:
                        if (objectsToPostProcessIds.Contains(objectData.GetUniqueId()))
                        {
                            UpdateObjectInternal(objectData, true);
                            AddScrapCompiledObject(objectData.GetOwner() as SCHInterfaces.IBasicContainer);
                        }
                        break;
                }
            }
            
            // The details of this second transaction are not kept, unlike those of the first pass.
            modelBuilder.FinishTransaction();
            
            modelBuilder.Validate();
            
            // The shared empty list is replaced only when at least one non-null owner was
            // collected.
            if (scrapCompiledObjectsTemp is not null)
            {
                scrapCompiledObjects = scrapCompiledObjectsTemp;
            }
        }

        /// <summary>
        /// Lazy iterator over the unique ids to re-apply. Without full mode, only objects marked by
        /// the scrap compiler count, and of those only ports, sheet entries and harness entries
        /// yield their own id. In full mode, connections changed by the model edit handler yield
        /// every connection id of their current link. Ids no longer in the model but found in the
        /// old connection linker yield the connections of the links that their former partners now
        /// belong to.
        /// </summary>
        private IEnumerable<string> GetObjectsToPostProcessUniqueIds(SchematicData schematic, TransactionDetails transactionDetails, bool fullPostProcess)
        {
            // Tracks links already expanded, so each connection link contributes its ids once per
            // call; two edited connections in the same link yield that link's ids only once.
            var processedConnectionLinksIds = new List<Layer2Id>();
            
            foreach (var affectedObjectInfo in transactionDetails.AffectedObjectsInfos)
            {
                // Without full mode an entry must carry the scrap compiler flag to be considered
                // at all.
                if (!fullPostProcess && !affectedObjectInfo.AffectedBy.HasFlag(AffectionSource.eScrapCompiler))
                {
                    continue;
                }

                // A found core object means the affected id still exists in the current model;
                // otherwise the branch below treats it as a removed object.
                if (schematic.GetCoreObject(affectedObjectInfo.Id) is { } coreObject)
                {
                    switch (coreObject)
                    {
                        // Connections count only in full mode and only when the model edit handler
                        // touched them. The whole link is expanded, so the other connections of
                        // that link are re-applied too.
                        case Connection connection:
                            if (!fullPostProcess || !affectedObjectInfo.AffectedBy.HasFlag(AffectionSource.eModelEditHandler))
                            {
                                continue;
                            }
                            var link = schematic.GetConnectionLink(connection.Id);
                            if (!AddIfNotAdded(link.Id, processedConnectionLinksIds))
                            {
                                continue;
                            }
                            foreach (var id in link.GetConnectionsIds())
                            {
                                yield return id.ToString();
                            }
                            break;
                        
                        // Ports and entries need the scrap compiler flag in both modes; in full
                        // mode this is the check that filters out ones touched only by the model
                        // edit handler.
                        case Port:
                        case SheetEntry:
                        case HarnessEntry:
                            if (!affectedObjectInfo.AffectedBy.HasFlag(AffectionSource.eScrapCompiler))
                            {
                                continue;
                            }
                            yield return coreObject.GetUniqueId();
                            break;
                    }
                }
                else if (fullPostProcess
                         && affectedObjectInfo.AffectedBy.HasFlag(AffectionSource.eModelEditHandler)
                         && transactionDetails.OldConnectionLinker.TryGetConnectionLink(affectedObjectInfo.Id, out var oldConnectionLink))
                {
                    // Note: Delete connection returns 1 object with ID connection link, delete connection link returns directly all connections.
                    var addedConnectionIds = oldConnectionLink.GetConnectionsIds()
                        .Where(oldConnectionId => oldConnectionId != affectedObjectInfo.Id);
                    // Worked case: an old link held connections A, B and C, and B was deleted. A
                    // and C are looked up in the current linker. If both now sit in link L2, its
                    // ids are yielded once, because AddIfNotAdded skips the second lookup. Ids
                    // missing from the current linker are skipped.
                    foreach (var connectionId in addedConnectionIds)
                    {
                        if (!schematic.GetConnectionLinker().TryGetConnectionLink(connectionId, out var connectionLink)
                            || !AddIfNotAdded(connectionLink.Id, processedConnectionLinksIds))
                        {
                            continue;
                        }
                        
                        foreach (var id in connectionLink.GetConnectionsIds())
                        {
                            yield return id.ToString();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Decides whether an object should reach the model. For updates of wires, the wire check
        /// can veto first. In spatial analysis mode everything else passes; otherwise the owner
        /// chain is walked upward, and the object passes only when it ends at a sheet, with each
        /// step requiring the object to report that it is in a container.
        /// </summary>
        private bool CheckObjectToProcess(ISchDataObject objectData, Layer2Id id, bool deleteExisting)
        {
            if (deleteExisting && objectData is ISchDataWire wireData && !CheckWireToProcess(wireData, id))
            {
                return false;
            }
            
            if (forSpatialAnalysis)
            {
                return true;
            }

            // The loop ends at a sheet, which passes at once even when processed directly, at an
            // object not in a container, or at a missing owner.
            while (true)
            {
                if (objectData is ISchDataSheet)
                {
                    return true;
                }

                if (!objectData.GetInContainer())
                {
                    return false;
                }

                objectData = objectData.GetOwnerContainer();
                if (objectData == null)
                {
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Returns false, meaning skip, only when the wire's vertices match the connection's
        /// junctions one to one and its width, plus colour for signal harnesses, is unchanged. Any
        /// other case, including a missing compiled wire, zero vertices or no matching connection,
        /// processes the wire.
        /// </summary>
        private bool CheckWireToProcess(ISchDataWire wireData, Layer2Id id)
        {
            SCHInterfaces.IWire wire = null;
            ISchDataVertices verticesData = null;

            // Reads a vertex from the compiled wire state in spatial analysis mode, giving
            // Point.Empty when there is no wire, or from the data vertices otherwise.
            Point GetVertexLocation(int index)
            {
                return forSpatialAnalysis
                    ? wire?.GetState_Vertex(index).ToPoint() ?? Point.Empty
                    : verticesData.GetLocation(index).ToPoint();
            }

            // Stays null when no compiled wire owner exists in spatial analysis mode.
            int? count;
            if (forSpatialAnalysis)
            {
                wire = wireData.GetOwner() as SCHInterfaces.IWire;
                count = wire?.GetState_VerticesCount();
            }
            else
            {
                verticesData = wireData.GetVertices();
                count = verticesData.Count();
            }

            // A null or zero count, or an id with no Connection in the model, skips the
            // comparison, and the wire is processed.
            if (count is not 0 and { } verticesCount && GetSchematicData().GetObject<Connection>(id) is { } connection)
            {
                var junctions = connection.GetJunctions();
                // Counts must match, and vertices are read from index 1: a wire with 3 vertices is
                // compared only with a connection holding 3 junctions, pairing junction 0 with
                // vertex 1, junction 1 with vertex 2 and junction 2 with vertex 3.
                if (junctions is not null && junctions.Count == verticesCount)
                {
                    var differentVertex = false;
                    for (int i = 0; i < verticesCount; i++)
                    {
                        if (GetVertexLocation(i + 1) != junctions[i].Location)
                        {
                            differentVertex = true;
                            break;
                        }
                    }

                    // Additional condition added in PBI [7346]:
                    // Currently the Scrap compiler checks source and target Sch points only.
                    // --> do not ignore all other modifications of the wire
                    if (!differentVertex && AreWirePropertiesKeptInLayer2Equal(wireData, connection))
                    {
                        // Matching geometry and matching kept properties mean that replacing the
                        // model object would change nothing, so the update is dropped.
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Compares line width and, for signal harnesses only, colour between the wire data and the
        /// model connection; other connection kinds count as equal once their widths match.
        /// </summary>
        private bool AreWirePropertiesKeptInLayer2Equal(ISchDataWire wireData, Connection connection)
        {
            if (wireData.GetLineWidth() != connection.LineWidth)
            {
                return false;
            }

            if (connection is SignalHarness signalHarness)
            {
                if (wireData.GetColor() != signalHarness.Color)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds or replaces the model object for one data object. Ignored types return first, a
        /// null or empty unique id throws, and the ownership and wire checks may skip the object.
        /// Designators, pins, harness connector types, sheet names and sheet files rebuild their
        /// owner with deleteExisting true instead of creating a model object of their own.
        /// </summary>
        private void UpdateObjectInternal(ISchDataObject objectData, bool deleteExisting)
        {
            var type = objectData.GetObjectID();
            if (SchModelConsts.IgnoredObjectsTypes.Contains(type))
            {
                return;
            }
            
            var uniqueId = objectData.GetUniqueId();
            if (string.IsNullOrEmpty(uniqueId))
            {
                // The message starts with Null or Empty, followed by the object type, so a missing
                // id and a blank id can be told apart.
                throw new ArgumentException($"{(uniqueId == null ? "Null" : "Empty")} UniqueId for object {objectData.GetObjectID()}");
            }
            var id = new Layer2Id(uniqueId);
            
            if (!CheckObjectToProcess(objectData, id, deleteExisting))
            {
                return;
            }

            // Registered before the switch, so the id is registered even for types that only
            // rebuild their owner or that reach the default branch.
            modelBuilder.RegisterAutoConnectObject(id);
            switch (objectData.GetObjectID())
            {
                case TObjectId.eObjectIdBlanketSchObjectId:
                    modelBuilder.AddBlanket(objectData as ISchDataBlanket, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdBusSchObjectId:
                    modelBuilder.AddBus(objectData as ISchDataBus, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdBusEntrySchObjectId:
                    modelBuilder.AddBusEntry(objectData as ISchDataBusEntry, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdCompileMaskSchObjectId:
                    modelBuilder.AddCompileMask(objectData as ISchDataCompileMask, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdCrossSheetConnectorSchObjectId:
                    modelBuilder.AddCrossSheetConnector(objectData as ISchDataCrossSheetConnector, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdDesignatorSchObjectId:
                    UpdateOwnerComponent(objectData);
                    break;
                case TObjectId.eObjectIdHarnessConnectorSchObjectId:
                    modelBuilder.AddHarnessConnector(objectData as ISchDataHarnessConnector, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdHarnessConnectorTypeSchObjectId:
                    UpdateOwnerHarnessConnector(objectData);
                    break;
                case TObjectId.eObjectIdHarnessEntrySchObjectId:
                    // Harness entries are added only under a harness connector, whose id is
                    // registered too; entries with any other owner are skipped without logging.
                    if (objectData.GetOwnerContainer() is ISchDataHarnessConnector harnessConnector)
                    {
                        var harnessConnectorId = new Layer2Id(harnessConnector.GetUniqueId());
                        modelBuilder.RegisterAutoConnectObject(harnessConnectorId);
                        modelBuilder.AddHarnessEntry(objectData as ISchDataHarnessEntry, id, harnessConnectorId);
                    }
                    break;
                case TObjectId.eObjectIdJunctionSchObjectId:
                    modelBuilder.AddManualJunction(objectData as ISchDataJunction, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdNetLabelSchObjectId:
                    modelBuilder.AddNetLabel(objectData as ISchDataNetLabel, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdNoERCSchObjectId:
                    modelBuilder.AddNoErc(objectData as ISchDataNoERC, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdParameterSchObjectId:
                    // Parameters have no model object of their own, so the owner type decides what
                    // is rebuilt. A parameter with no owner, or with an unlisted owner type,
                    // changes nothing but still reaches SchematicDataChanged.
                    var parameterOwnerType = objectData.GetOwnerContainer()?.GetObjectID();
                    switch (parameterOwnerType)
                    {
                        case TObjectId.eObjectIdParameterSetSchObjectId:
                            UpdateOwnerParameterSet(objectData);
                            break;
                        case TObjectId.eObjectIdPinSchObjectId:
                            // A pin parameter's owner is the pin, so the pin is passed on and its
                            // own owner component is rebuilt.
                            UpdateOwnerComponent(objectData.GetOwnerContainer());
                            break;
                        case TObjectId.eObjectIdPartSchObjectId:
                            UpdateOwnerComponent(objectData);
                            break;
                        case TObjectId.eObjectIdSheetSchObjectId:
                            if (objectData is ISchDataParameter parameter
                                && GetSchematicData() is var schematic)
                            {
                                // Legal documents and schematic with frame
                                // The refresh of project panel is not necessary (which is performed on project structure change) when the parameter was not changed
                                // (Painter was only instantiated with the changed parameter, but the Painter from previous
                                // SchematicBuilder.Build (with the same values) was not removed and used in the new built as well)
                                var parameters = schematic.Parameters;
                                // The match is by reference to the data parameter. If name, text
                                // and description all equal the stored values, the inner break
                                // skips the replacement, yet SchematicDataChanged below still
                                // runs.
                                var matchedSchParameter = parameters.FirstOrDefault(schParameter => schParameter.SchData == parameter);
                                if (matchedSchParameter != null
                                    && matchedSchParameter.Name.Equals(parameter.GetName())
                                    && matchedSchParameter.Value.Equals(parameter.GetText())
                                    && matchedSchParameter.Description.Equals(parameter.GetDescription()))
                                {
                                    break;
                                }

                                // Rebuilds the list without the matched entry and appends a
                                // parameter created from the data; with no match, the filter
                                // compares ids against null and keeps every entry whose Id differs
                                // from null.
                                var newSchParameters = new List<Parameter>(parameters.Where(schParameter =>
                                    schParameter.Id != matchedSchParameter?.Id)) {DataModelUtils.CreateParameter(parameter)};
                                schematic.SetParameters(newSchParameters);
                            }
                            break;
                        case TObjectId.eObjectIdSheetSymbolSchObjectId:
                            UpdateOwnerSheetSymbol(objectData);
                            break;
                    }
                    // Runs after every parameter change, whatever the owner type.
                    modelBuilder.SchematicDataChanged();
                    break;
                case TObjectId.eObjectIdParameterSetSchObjectId:
                    modelBuilder.AddParameterSetOrDifferentialPair(objectData as ISchDataParameterSet, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdPinSchObjectId:
                    UpdateOwnerComponent(objectData);
                    break;
                case TObjectId.eObjectIdPartSchObjectId:
                    modelBuilder.AddPart(objectData as ISchDataComponent, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdPortSchObjectId:
                    modelBuilder.AddPort(objectData as ISchDataPort, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdPowerObjectSchObjectId:
                    modelBuilder.AddPowerObject(objectData as ISchDataPower, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdProbeSchObjectId:
                    modelBuilder.AddProbe(objectData as ISchDataProbe, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdSheetSchObjectId:
                    // A sheet update reloads all sheet parameters, the boundaries and the reuse
                    // block info, the same items Build sets up at creation.
                    if (objectData is ISchDataSheet sheet)
                    {
                        var schematic = GetSchematicData();
                        schematic.SetParameters(DataModelUtils.CollectParameters(sheet).ToList());
                        modelBuilder.SetSchematicBoundaries(sheet);
                        schematic.ReuseBlocksInfosContainer = ReuseBlocksInfosContainerBuilder.Build(sheet);
                    }
                    modelBuilder.SchematicDataChanged();
                    break;
                case TObjectId.eObjectIdSheetEntrySchObjectId:
                    if (objectData.GetOwnerContainer() is ISchDataSheetSymbol sheetSymbol)
                    {
                        var sheetSymbolId = new Layer2Id(sheetSymbol.GetUniqueId());
                        modelBuilder.RegisterAutoConnectObject(sheetSymbolId);
                        modelBuilder.AddSheetEntry(objectData as ISchDataSheetEntry, id, sheetSymbolId);
                    }
                    break;
                case TObjectId.eObjectIdSheetNameSchObjectId:
                case TObjectId.eObjectIdSheetFileSchObjectId:
                    UpdateOwnerSheetSymbol(objectData);
                    break;
                case TObjectId.eObjectIdSheetSymbolSchObjectId:
                    modelBuilder.AddSheetSymbol(objectData as ISchDataSheetSymbol, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdSignalHarnessSchObjectId:
                    modelBuilder.AddSignalHarness(objectData as ISchDataSignalHarness, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdNetSchObjectId:
                    modelBuilder.AddNet(objectData as ISchDataWire, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdDocumentOptionsSchObjectId:
                    modelBuilder.SchematicDataChanged();
                    break;
                case TObjectId.eObjectIdArcSchObjectId:
                case TObjectId.eObjectIdBezierSchObjectId:
                case TObjectId.eObjectIdPolygonSchObjectId:
                    modelBuilder.AddPolygon(objectData as ISchDataPolygon, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdFrameSchObjectId:
                case TObjectId.eObjectIdTextFrameSchObjectId:
                    modelBuilder.AddTextFrame(objectData as ISchDataTextFrame, id, deleteExisting);
                    break;
                case TObjectId.eObjectIdEllipseSchObjectId:
                case TObjectId.eObjectIdEllipticalArcSchObjectId:
                case TObjectId.eObjectIdImageSchObjectId:
                case TObjectId.eObjectIdLabelSchObjectId:
                case TObjectId.eObjectIdLineSchObjectId:
                case TObjectId.eObjectIdPieSchObjectId:
                case TObjectId.eObjectIdRectangleSchObjectId:
                case TObjectId.eObjectIdRoundRectangleSchObjectId:
                    modelBuilder.AddBaseObject(objectData as ISchDataGraphicalObject, id, deleteExisting);
                    break;
                default:
                    // Unknown types are logged and otherwise skipped rather than thrown.
                    Logger.Error("Unhandled add object: {0}", objectData.GetObjectID());
                    break;
            }
        }
        
        /// <summary>
        /// Removes the model object for one data object, mirroring the update switch. Container
        /// children such as pins and parameters rebuild their owner instead, and the id is
        /// registered for auto-connect before the switch.
        /// </summary>
        private void RemoveObjectInternal(ISchDataObject objectData)
        {
            var type = objectData.GetObjectID();
            if (SchModelConsts.IgnoredObjectsTypes.Contains(type))
            {
                return;
            }
            var id = new Layer2Id(objectData.GetUniqueId());
            modelBuilder.RegisterAutoConnectObject(id);
            switch (type)
            {
                case TObjectId.eObjectIdBlanketSchObjectId:
                    modelBuilder.Remove<Blanket>(id);
                    break;
                case TObjectId.eObjectIdBusSchObjectId:
                    modelBuilder.Remove<Bus>(id);
                    break;
                case TObjectId.eObjectIdBusEntrySchObjectId:
                    modelBuilder.Remove<BusEntry>(id);
                    break;
                case TObjectId.eObjectIdCompileMaskSchObjectId:
                    modelBuilder.Remove<CompileMask>(id);
                    break;
                case TObjectId.eObjectIdCrossSheetConnectorSchObjectId:
                    modelBuilder.Remove<CrossSheetConnector>(id);
                    break;
                case TObjectId.eObjectIdHarnessConnectorSchObjectId:
                    modelBuilder.Remove<HarnessConnector>(id);
                    break;
                case TObjectId.eObjectIdHarnessEntrySchObjectId:
                    // Harness entry removal happens only when the owner is a harness connector,
                    // whose id is registered as well.
                    if (objectData.GetOwnerContainer() is ISchDataHarnessConnector harnessConnector)
                    {
                        modelBuilder.RegisterAutoConnectObject(new Layer2Id(harnessConnector.GetUniqueId()));
                        modelBuilder.Remove<HarnessEntry>(id);
                    }
                    break;
                case TObjectId.eObjectIdJunctionSchObjectId:
                    modelBuilder.Remove<ManualJunction>(id);
                    break;
                case TObjectId.eObjectIdNetLabelSchObjectId:
                    modelBuilder.Remove<NetLabel>(id);
                    break;
                case TObjectId.eObjectIdNoERCSchObjectId:
                    modelBuilder.Remove<NoErc>(id);
                    break;
                case TObjectId.eObjectIdParameterSchObjectId:
                    // Same owner dispatch as on update; for sheet parameters the matched entry is
                    // dropped, and the list is left unchanged when no entry matches.
                    var parameterOwnerType = objectData.GetOwnerContainer()?.GetObjectID();
                    switch (parameterOwnerType)
                    {
                        case TObjectId.eObjectIdParameterSetSchObjectId:
                            UpdateOwnerParameterSet(objectData);
                            break;
                        case TObjectId.eObjectIdPinSchObjectId:
                            UpdateOwnerComponent(objectData.GetOwnerContainer());
                            break;
                        case TObjectId.eObjectIdPartSchObjectId:
                            UpdateOwnerComponent(objectData);
                            break;
                        case TObjectId.eObjectIdSheetSchObjectId:
                            if (objectData is ISchDataParameter parameter
                                && GetSchematicData() is var schematic)
                            {
                                var parameters = schematic.Parameters;
                                var matchedSchParameter = parameters.FirstOrDefault(schParameter => schParameter.SchData == parameter);
                                if (matchedSchParameter == null)
                                {
                                    break;
                                }
                                schematic.SetParameters(new List<Parameter>(parameters.Where(schParameter =>
                                    schParameter.Id != matchedSchParameter.Id)));
                            }
                            break;
                        case TObjectId.eObjectIdSheetSymbolSchObjectId:
                            UpdateOwnerSheetSymbol(objectData);
                            break;
                    }
                    modelBuilder.SchematicDataChanged();
                    break;
                case TObjectId.eObjectIdParameterSetSchObjectId:
                    // Parameter sets are removed through RemoveObject rather than the typed Remove
                    // call used for the other kinds.
                    modelBuilder.RemoveObject(id);
                    break;
                case TObjectId.eObjectIdPinSchObjectId:
                    UpdateOwnerComponent(objectData);
                    break;
                case TObjectId.eObjectIdPartSchObjectId:
                    modelBuilder.Remove<Part>(id);
                    break;
                case TObjectId.eObjectIdPortSchObjectId:
                    modelBuilder.Remove<Port>(id);
                    break;
                case TObjectId.eObjectIdPowerObjectSchObjectId:
                    modelBuilder.Remove<PowerObject>(id);
                    break;
                case TObjectId.eObjectIdProbeSchObjectId:
                    modelBuilder.Remove<Probe>(id);
                    break;
                case TObjectId.eObjectIdSheetEntrySchObjectId:
                    // Sheet entry removal happens only under a sheet symbol, whose id is
                    // registered as well.
                    if (objectData.GetOwnerContainer() is ISchDataSheetSymbol sheetSymbol)
                    {
                        modelBuilder.RegisterAutoConnectObject(new Layer2Id(sheetSymbol.GetUniqueId()));
                        modelBuilder.Remove<SheetEntry>(id);
                    }
                    break;
                case TObjectId.eObjectIdSheetSymbolSchObjectId:
                    modelBuilder.Remove<SheetSymbol>(id);
                    break;
                case TObjectId.eObjectIdSignalHarnessSchObjectId:
                    modelBuilder.Remove<SignalHarness>(id);
                    break;
                case TObjectId.eObjectIdNetSchObjectId:
                    modelBuilder.Remove<Net>(id);
                    break;
                case TObjectId.eObjectIdDocumentOptionsSchObjectId:
                    modelBuilder.SchematicDataChanged();
                    break;
                // All plain graphical kinds, frames and text frames included, are removed as
                // SchematicObject, while on update they go to AddPolygon, AddTextFrame or
                // AddBaseObject.
                case TObjectId.eObjectIdArcSchObjectId:
                case TObjectId.eObjectIdBezierSchObjectId:
                case TObjectId.eObjectIdFrameSchObjectId:
                case TObjectId.eObjectIdPolygonSchObjectId:
                case TObjectId.eObjectIdTextFrameSchObjectId:
                case TObjectId.eObjectIdEllipseSchObjectId:
                case TObjectId.eObjectIdEllipticalArcSchObjectId:
                case TObjectId.eObjectIdImageSchObjectId:
                case TObjectId.eObjectIdLabelSchObjectId:
                case TObjectId.eObjectIdLineSchObjectId:
                case TObjectId.eObjectIdPieSchObjectId:
                case TObjectId.eObjectIdRectangleSchObjectId:
                case TObjectId.eObjectIdRoundRectangleSchObjectId:
                    modelBuilder.Remove<SchematicObject>(id);
                    break;
                default:
                    Logger.Error("Unhandled remove object: {0}", objectData.GetObjectID());
                    break;
            }
        }
        
        /// <summary>
        /// Rebuilds the owning component with deleteExisting true after registering its id; nothing
        /// happens when the owner is not a component.
        /// </summary>
        private void UpdateOwnerComponent(ISchDataObject componentChildObject)
        {
            if (componentChildObject.GetOwnerContainer() is ISchDataComponent component)
            {
                var componentId = new Layer2Id(component.GetUniqueId());
                modelBuilder.RegisterAutoConnectObject(componentId);
                modelBuilder.AddPart(component, componentId, true);
            }
        }
        
        /// <summary>
        /// Rebuilds the owning harness connector with deleteExisting true; nothing happens for any
        /// other owner.
        /// </summary>
        private void UpdateOwnerHarnessConnector(ISchDataObject harnessConnectorChildObject)
        {
            if (harnessConnectorChildObject.GetOwnerContainer() is ISchDataHarnessConnector harnessConnector)
            {
                var containerId = new Layer2Id(harnessConnector.GetUniqueId());
                modelBuilder.RegisterAutoConnectObject(containerId);
                modelBuilder.AddHarnessConnector(harnessConnector, containerId, true);
            }
        }
        
        /// <summary>
        /// Rebuilds the owning parameter set or differential pair with deleteExisting true; nothing
        /// happens for any other owner.
        /// </summary>
        private void UpdateOwnerParameterSet(ISchDataObject parameterSetChildObject)
        {
            if (parameterSetChildObject.GetOwnerContainer() is ISchDataParameterSet parameterSet)
            {
                var parameterSetId = new Layer2Id(parameterSet.GetUniqueId());
                modelBuilder.RegisterAutoConnectObject(parameterSetId);
                modelBuilder.AddParameterSetOrDifferentialPair(parameterSet, parameterSetId, true);
            }
        }
        
        /// <summary>
        /// Rebuilds the owning sheet symbol with deleteExisting true; used for sheet name, sheet
        /// file and sheet symbol parameters.
        /// </summary>
        private void UpdateOwnerSheetSymbol(ISchDataObject sheetSymbolChildObject)
        {
            if (sheetSymbolChildObject.GetOwnerContainer() is ISchDataSheetSymbol sheetSymbol)
            {
                var sheetSymbolId = new Layer2Id(sheetSymbol.GetUniqueId());
                modelBuilder.RegisterAutoConnectObject(sheetSymbolId);
                modelBuilder.AddSheetSymbol(sheetSymbol, sheetSymbolId, true);
            }
        }

        public SchematicData GetSchematicData()
        {
            return modelBuilder.GetSchematicData();
        }
        
        public ModelBuilder GetModelBuilder()
        {
            return modelBuilder;
        }

        /// <summary>
        /// Copies state into this instance's ModelBuilder, using the other builder's ModelBuilder
        /// as the source.
        /// </summary>
        public void CopyState(SchematicBuilder schematicBuilder)
        {
            modelBuilder.CopyState(schematicBuilder.modelBuilder);
        }

        public bool IsAllowedToRefreshConnectionModel(TObjectId changedObjectId)
        {
            return modelBuilder.IsAllowedToRefreshConnectionModel(changedObjectId);
        }

        /// <summary>
        /// Read-and-clear: returns true once for each time the model builder raised the flag, then
        /// resets it, so a second call without new changes returns false.
        /// </summary>
        public bool TakePossibleProjectStructureChange()
        {
            if(modelBuilder.PossibleProjectStructureChange)
            {
                modelBuilder.PossibleProjectStructureChange = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the pending managed sheet symbol updates as reported by the model builder.
        /// </summary>
        public IEnumerable<KeyValuePair<string,ManagedSheetSymbolInfo>> TakeManagedSheetSymbolsUpdates()
        {
            return modelBuilder.TakeManagedSheetSymbolsUpdates();
        }
        
        public void FinalizeScrapCompile()
        {
            modelBuilder.FinalizeScrapCompile();
        }

        /// <summary>
        /// Delegates the point lookup to the model builder, typed to the requested core object
        /// kind.
        /// </summary>
        public T FindObject<T>(Point location) where T : CoreObject
        {
            return modelBuilder.FindObject<T>(location);
        }

        #region Utils
        
        /// <summary>
        /// Returns true and records the id the first time it is seen, and false on repeats; ids L1,
        /// L2, L1 give true, true, false. Contains is a linear search over the list.
        /// </summary>
        private static bool AddIfNotAdded<T>(T connectinLinkId, List<T> processedConnectionLinksIds)
        {
            if (processedConnectionLinksIds == null)
            {
                processedConnectionLinksIds = new List<T>();
            }
            
            if (!processedConnectionLinksIds.Contains(connectinLinkId))
            {
                processedConnectionLinksIds.Add(connectinLinkId);
                return true;
            }

            return false;
        }

        #endregion
    }
}
