/*
 * Applies editing operations to a selection of schematic objects through a shared change handler,
 * then pushes or discards the result. SetObjects builds a map from each operated id to its owner
 * container and adds dependent objects, such as the power objects of unary connections and the
 * directives of parts. Each edit builds one command per mapped id and runs it on ChangeHandler.
 * Except for Mirror and AlignToGrid, each edit then re-evaluates connectivity, so connections
 * whose pins all moved follow along and pins that left their wire are handed to DisconnectPins.
 * StoreChanges forwards the collected changes to the data model updater, optionally commits
 * layer-two changes, clears the handler and records the action, while RevertChanges reverts
 * through the updater instead.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Core.Commands;
using Melnotro.Sch.Core.Commands.Layer1Related;
using Melnotro.Sch.Core.Debug.Recorder;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Utils;
using RT_SchDataModel;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.Editor;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using rt_basic;

namespace Melnotro.Sch.Core.Editor
{
    public abstract class SchCommandManager : BaseCommandManager
    {
        readonly SchematicBuilder schematicBuilder;
        readonly SchDataModelUpdater dataModelUpdater;
        readonly bool modifyConnectivityState;
        /// <summary>
        /// Maps each id to operate on to its owner container id, or to Layer2Id.Empty otherwise;
        /// every SetObjects call rebuilds it.
        /// </summary>
        Dictionary<Layer2Id, Layer2Id> dataObjectMap = new Dictionary<Layer2Id, Layer2Id>();
        /// <summary>
        /// Owner container id to the hosted ids found under it during preprocessing; it is passed
        /// to the data model updater together with the changes.
        /// </summary>
        MultiMapFast<Layer2Id, Layer2Id> ownerToObjects = new MultiMapFast<Layer2Id, Layer2Id>();
        protected ModelEditHandler ChangeHandler { get; }
        /// <summary>
        /// The action being recorded since the last StoreChanges. Rotate and AlignToGrid only
        /// create it when none exists, and Move reuses whatever state already exists.
        /// </summary>
        private ActionState recordState = null;
        /// <summary>
        /// Accumulates every recorded state across store cycles; its serialized form is recorded
        /// next to each single state.
        /// </summary>
        readonly ActionMultipleState actionMultipleState = new ActionMultipleState();

        /// <summary>
        /// Passed through Execute to choose connectivity handling; Mirror and AlignToGrid skip it
        /// entirely.
        /// </summary>
        protected enum EditorActionType
        {
            Move,
            Rotate,
            Mirror,
            AlignToGrid,
            ForwardChanges,
            UpdatePinsAndReroute
        }

        protected SchCommandManager(SchematicBuilder schematicBuilder, SchDataModelUpdater dataModelUpdater, bool modifyConnectivityState)
        {
            this.schematicBuilder = schematicBuilder;
            this.dataModelUpdater = dataModelUpdater;
            this.modifyConnectivityState = modifyConnectivityState;
            this.ChangeHandler = new ModelEditHandler(schematicBuilder.GetSchematicData(), schematicBuilder.GetSchematicData().IdGenerator);
        }

        public override void SetObjects(IReadOnlyList<ISchDataObject> dataObjects)
        {
            base.SetObjects(dataObjects);
            // Replaces the map outright, so ids from an earlier selection no longer receive
            // commands.
            dataObjectMap = this.PreProcessMovedObjects(base.GetObjects());
        }

        string StringifyObjectIds()
        {
            // The result includes ids added by preprocessing, such as power objects or directives,
            // not just the selection.
            return string.Join(",", dataObjectMap.Keys);
        }

        public override void Move(int dx, int dy)
        {
            string idsToOperate = StringifyObjectIds();
            Logger.Info("Command Move {0} ({1}, {2})", idsToOperate, dx, dy);
            // Each mapped id gets its own MoveObject with the same delta. The record state is
            // created on the first call since StoreChanges and receives every delta, so Move(5,0)
            // then Move(0,3) leave one MOVE state that got both.
            this.Execute((id, ownerId) => { return new MoveObject(id, ownerId, dx, dy); }, EditorActionType.Move);
            (recordState ?? (recordState = new ActionState("MOVE", idsToOperate))).Move(dx, dy);
        }

        public override void Rotate(TLocation center, Rt_Schematic.TRotationBy90 rotation)
        {
            var centerPoint = center.ToPoint();
            string idsToOperate = StringifyObjectIds();
            Logger.Info("Command Rotate {0} ({1},{2}), {3}", idsToOperate, center.X, center.Y, rotation);
            this.Execute((id, ownerId) => { return new RotateObject(id, ownerId, centerPoint, rotation); }, EditorActionType.Rotate);
            // Only the first rotation since StoreChanges is recorded, with its center and
            // rotation; later rotations in the same cycle are applied but not recorded.
            if (recordState == null)
                recordState = new ActionStateRotation("ROTATE", idsToOperate, centerPoint, rotation);
        }

        public override void Mirror(TLocation axis)
        {
            Logger.Info("Command Mirror {0} ({1},{2})", StringifyObjectIds(), axis.X, axis.Y);
            // Mirror creates no record state, and connectivity is not re-evaluated for it.
            this.Execute((id, ownerId) => { return new MirrorObject(id, ownerId, axis.ToPoint()); }, EditorActionType.Mirror);
        }

        public override void AlignToGrid()
        {
            string idsToOperate = StringifyObjectIds();
            Logger.Info("Command AlignToGrid {0}", idsToOperate);
            var sch = schematicBuilder.GetSchematicData();
            // With snapping off the call only logs: no commands run and nothing is recorded.
            if (!sch.SnapGridOn)
                return;
            this.Execute((id, ownerId) => { return new AlignToGridCanvasObject(id, ownerId, sch.SnapGridSize); }, EditorActionType.AlignToGrid);
            if (recordState == null)
                recordState = new ActionState("ALIGNGRID", idsToOperate);
        }

        public override void ForwardChanges(IGraphicalObject argObject)
        {
            Logger.Info("Command Forward changes {0}", StringifyObjectIds());
            // The owner id is ignored here; every mapped id, and later any fully connected
            // connection, is paired with the same argObject.
            this.Execute((id, ownerId) => { return new ForwardSchDataToEntryContainer(id, argObject); }, EditorActionType.ForwardChanges);
        }

        public override void UpdatePinsAndReroute()
        {
            Logger.Info("Command Update Pins And Reroute {0}", StringifyObjectIds());
            this.Execute((id, ownerId) => { return new UpdatePinsForReroute(id); }, EditorActionType.UpdatePinsAndReroute);
        }

        private Dictionary<Layer2Id, Layer2Id> PreProcessMovedObjects(IReadOnlyList<ISchDataObject> dataObjects)
        {
            var dataObjectMap = new Dictionary<Layer2Id, Layer2Id>();
            // Moved objects received from GUI in C# rtsch are always the painted ones and in their top level container (usually corresponding the DataModel)
            // However, the DataModel invariant is that hosted objects of type ISchConnector and ISchPin in the second level and therefore, the Movement must apply to the painted object and to its hosted ones.
            // Same for composed objects, that send SchComponent as move object but has SchPinForCoSymbol as sub-object. In contrast to SchConnectors, those pins can appear in Undoable commands for move without any parents.
            // Thus we cannot query if owner is included in the ownerToObject map. Therefore, we check one level deeper by adding new commands (while still verifying, that hosted pins can be moved without a root-movement).
            ownerToObjects.Clear();
            var sch = schematicBuilder.GetSchematicData();
            foreach (var dataObject in dataObjects)
            {
                var id = new Layer2Id(dataObject.GetUniqueId());
                var coreObject = sch.GetObject(id);
                var ownerId = Layer2Id.Empty;
                // The switch only adds extra ids with an empty owner. The current id is mapped
                // after it, so an id first added as an extra gets its owner value overwritten.
                switch (coreObject)
                {
                    // A connection with exactly one pin brings along that pin's owner when the
                    // owner is a power object, port or cross-sheet connector, so the owner
                    // receives the same command from Execute.
                    case Connection connection when connection.GetConnectedPinsIds().Count() == 1:
                        // special case for override unary connections with their pins
                        foreach (var pin in connection.GetConnectedPins(sch.GetCoreObject))
                        {
                            var owner = pin.OwnerObject;
                            if (owner is PowerObject || owner is Port || owner is CrossSheetConnector)
                                dataObjectMap[owner.Id] = Layer2Id.Empty;
                        }
                        break;
                    case PartBase part:
                        // Special case to prevent movements of all (floating) directives connected to part's floating pins.
                        // There is a model support to keep those movements. However, the command aims to modify directives on canvas recomputation within one command. The discarded second command will move directives back to their original position.
                        foreach (var connectionId in part.GetConnectedConnectionsIds())
                        {
                            // Only connections that resolve to NetEmpty contribute directives.
                            // Mapping them gives each one a command from Execute and excludes it
                            // from the directive pass in ProcessFullyConnected, so none is applied
                            // twice.
                            if (!(sch.GetObject(connectionId) is NetEmpty net))
                                continue;
                            foreach (var directiveId in net.GetDirectiveObjectsIds())
                                dataObjectMap[directiveId] = Layer2Id.Empty;
                        }
                        break;
                }
                // Only an id that the schematic data cannot resolve directly is tied to its owner
                // container, both in the map and in ownerToObjects; resolved ids keep
                // Layer2Id.Empty.
                if (coreObject == null && dataObject.GetOwnerContainer() != null)
                {
                    ownerId = new Layer2Id(dataObject.GetOwnerContainer().GetUniqueId());
                    ownerToObjects.Add(ownerId, id);
                }
                dataObjectMap[id] = ownerId;
            }

            return dataObjectMap;
        }

        private void ProcessConnectivity(Func<Layer2Id, Layer2Id, Command> commandFunc, EditorActionType actionType)
        {
            // For these two actions only the mapped objects change: no connection follows and no
            // pin is detached.
            if (actionType == EditorActionType.Mirror ||
                actionType == EditorActionType.AlignToGrid)
                return;

            var (fullyConnected, pinsToDisconnect) = CollectConnectionsToModify();
            // skip connections that were already processed as operated objects
            fullyConnected.ExceptWith(dataObjectMap.Keys);

            // Fully connected connections are processed first. The pin set then goes to
            // DisconnectPins, which does nothing here unless a subclass overrides it.
            ProcessFullyConnected(commandFunc, fullyConnected, actionType);
            DisconnectPins(pinsToDisconnect, actionType);
        }

        protected virtual void DisconnectPins(HashSet<Layer2Id> pinsToDisconnect, EditorActionType actionType)
        {
            
        }

        protected virtual void ProcessFullyConnected(Func<Layer2Id, Layer2Id, Command> commandFunc, HashSet<Layer2Id> fullyConnectedConnections, EditorActionType actionType)
        {
            var updatedDirectives = new HashSet<Layer2Id>();
            foreach (var connectionId in fullyConnectedConnections)
            {
                commandFunc(connectionId, Layer2Id.Empty).Execute(ChangeHandler);
                // The object is re-read from ChangeHandler after its command has run. Its net
                // labels and directives follow unless they are already mapped, and
                // updatedDirectives makes sure a label shared by two connections is handled only
                // once.
                if (ChangeHandler.GetObject(connectionId) is Connection connection)
                    foreach (var directiveId in connection.GetNetLabelsIds().Concat(connection.GetDirectiveObjectsIds()))
                        if (!dataObjectMap.ContainsKey(directiveId) && updatedDirectives.Add(directiveId))
                            commandFunc(directiveId, Layer2Id.Empty).Execute(ChangeHandler);
            }
        }

        protected HashSet<Layer2Id> CollectModifiedPins()
        {
            var modifiedPins = new HashSet<Layer2Id>();
            // Reads parts that were changed and not deleted in ChangeHandler, so it only sees the
            // effect of commands that already ran. A mapped part contributes all its pins; any
            // other changed part contributes only its separately mapped pins, so a part with pins
            // P1, P2 where only P2 is mapped yields {P2}.
            foreach (var partChange in ChangeHandler.GetChanges<PartBase>(chg => !chg.IsDeleted))
            {
                var pins = partChange.NewObject.GetPinsBase().Select(p => p.Id);
                if (!dataObjectMap.ContainsKey(partChange.Id))
                    pins = pins.Where(dataObjectMap.ContainsKey);
                modifiedPins.AddRange(pins);
            }
            return modifiedPins;
        }

        private (HashSet<Layer2Id> fullyConnectedConnections, HashSet<Layer2Id> pinsToDisconnect) CollectConnectionsToModify()
        {
            var sch = GetSchematicData();
            var fullyConnectedConnections = new HashSet<Layer2Id>();
            var pinsToDisconnect = new HashSet<Layer2Id>();
            var modifiedConnectablePins = CollectModifiedPins();
            // Without modified pins nothing can be fully connected or left behind, so both sets
            // come back empty.
            if (!modifiedConnectablePins.Any())
                return (fullyConnectedConnections, pinsToDisconnect);

            HashSet<Layer2Id> atLeastPartiallyConnected = new HashSet<Layer2Id>();
            foreach (var partChange in ChangeHandler.GetChanges<PartBase>(chg => !chg.IsDeleted))
            {
                foreach (var remainingPin in partChange.NewObject.GetPinsBase())
                {
                    // Pins without a connection, and pins whose connection is already in the fully
                    // connected set, need no check.
                    if (!remainingPin.HasConnection()
                        || fullyConnectedConnections.Contains(remainingPin.GetConnectionId()))
                        continue;
                    var connectionLink = sch.GetConnectionLink(remainingPin.GetConnectionId());
                    // Each connection link is checked for being fully connected once per call; the
                    // Add failing means another pin already reached it, so only the disconnect
                    // check runs for this pin.
                    if (connectionLink == null)
                        continue;
                    // A bus with bus entry endpoints never counts as fully connected, so its pins
                    // go straight to the disconnect check.
                    if (atLeastPartiallyConnected.Add(connectionLink.Id)
                        && (!connectionLink.Is(ConnectionType.eBus)
                        || !connectionLink.GetBusEntryEndpointsIds(sch).Any()))
                    {
                        // Example: link L joins pins A and B. If both are modified, all of L's
                        // connections are added and B is skipped by the check above; if L also
                        // joins an unmodified pin C, A falls through to the disconnect check.
                        if (modifiedConnectablePins.IsSupersetOf(connectionLink.GetConnectedPins(sch).Select(p => p.Id)))
                        {
                            fullyConnectedConnections.AddRange(connectionLink.GetConnectionsIds());
                            continue;
                        }
                    }
                    // A pin is marked for disconnection only if its connection is not itself
                    // operated on and the link has no connection point exactly at the pin's new
                    // location (tolerance 0).
                    if (!dataObjectMap.ContainsKey(remainingPin.GetConnectionId())
                        && connectionLink.GetConnectionPoint(remainingPin.Location, 0) == null)
                        pinsToDisconnect.Add(remainingPin.Id);
                }
            }
            return (fullyConnectedConnections, pinsToDisconnect);
        }

        private void Execute(Func<Layer2Id, Layer2Id, Command> commandFunc, EditorActionType actionType)
        {
            // Each mapped id gets a command built with its own owner id. Connectivity runs
            // afterwards because it reads the changes these commands leave in ChangeHandler.
            foreach (var record in dataObjectMap)
                commandFunc(record.Key, record.Value).Execute(ChangeHandler);
            this.ProcessConnectivity(commandFunc, actionType);
        }

        public override void UpdateSchData()
        {
            // The updater is not called when no command produced a change.
            if (!this.ChangeHandler.GetChanges().Any())
                return;
            this.dataModelUpdater?.UpdateDataModel(this.ChangeHandler, this.ownerToObjects);
        }

        public override void EnableRobots(bool enable)
        {
            this.dataModelUpdater.EnableRobots = enable;
        }

        public override void StoreChanges()
        {
            // The data model update and the optional layer-two store both read ChangeHandler's
            // pending changes; CancelChanges runs only after both have used them.
            this.UpdateSchData();
            this.dataModelUpdater.RobotsEndModify();
            if (this.modifyConnectivityState)
                this.StoreL2Changes();
            this.ChangeHandler.CancelChanges();
            // The state joins the running collection, is recorded together with it and the
            // schematic, then is cleared so the next cycle starts a new record.
            if (this.recordState != null)
            {
                this.actionMultipleState.Add(recordState);
                ActionRecorder.Record(recordState.Serialize(), actionMultipleState.Serialize(), schematicBuilder.GetSchematicData());
                recordState = null;
            }
            base.StoreChanges();
        }

        public void StoreL2Changes()
        {
            this.ChangeHandler.StoreChanges(true);
        }

        public override void RevertChanges()
        {
            // The data model is reverted from the still-pending changes before they are cancelled.
            // No state is recorded here, and recordState is not cleared.
            dataModelUpdater.RevertDataModel(this.ChangeHandler);
            dataModelUpdater.RobotsCancelModify();
            this.ChangeHandler.CancelChanges();
            base.RevertChanges();
        }

        protected T FindObject<T>(Point location) where T : CoreObject
        {
            return schematicBuilder.FindObject<T>(location);
        }

        protected SchematicData GetSchematicData()
        {
            return schematicBuilder.GetSchematicData();
        }

        protected IEnumerable<Layer2Id> GetObjectIds()
        {
            // Includes the ids added by preprocessing; the view belongs to the current map, which
            // SetObjects replaces.
            return dataObjectMap.Keys;
        }
    }
}
