/*
 * CommandExecutor owns one ModelEditHandler built from the given data provider, ID generator and
 * auto-connect callback. Every executed command edits through that handler. Finish stores its
 * changes, and Clear calls ClearChanges and returns the IDs it reports. The getters expose pending
 * changes or the handler itself. CommandManagerWithoutRouting alters two SchCommandManager steps:
 * pins are disconnected with PinBaseDisconnectAndOptimize whatever the action type, and fully
 * connected connections are left untouched for rotations.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Editor
{
    public class CommandExecutor
    {
        private readonly ModelEditHandler editHandler;

        public CommandExecutor(IDataProvider dataProvider, IIdGenerator idGenerator, Func<Layer2Id, bool> registerAutoConnectObject)
        {
            editHandler = new ModelEditHandler(dataProvider, idGenerator, registerAutoConnectObject);
        }

        public void ExecuteCommand(Command command)
        {
            command.Execute(editHandler);
        }

        public void Finish()
        {
            editHandler.StoreChanges(false);
        }

        public IReadOnlyList<Layer2Id> Clear()
        {
            return editHandler.ClearChanges();
        }

        public IEnumerable<ChangeModel<SchematicObject>> GetChanges(Func<ChangeModel<SchematicObject>, bool> predicate)
        {
            return editHandler.GetChanges(predicate);
        }

        public IEnumerable<ChangeModel<SchematicObject>> GetChanges()
        {
            return editHandler.GetChanges();
        }

        /// <summary>
        /// Returns a delegate bound to this executor's handler, so each lookup sees the handler's
        /// state at the moment it is called.
        /// </summary>
        public Func<Layer2Id, CoreObject> GetDataProviderMethod()
        {
            return editHandler.GetObjectR;
        }

        public IEnumerable<ChangeModel<T>> GetChanges<T>(Func<ChangeModel<SchematicObject>, bool> predicate) where T : SchematicObject
        {
            return editHandler.GetChanges<T>(predicate);
        }

        public IEnumerable<ChangeModel<T>> GetChanges<T>() where T : SchematicObject
        {
            return editHandler.GetChanges<T>();
        }

        public IEnumerable<ChangeModel<SchematicObject>> GetChangesNoConvert<T>() where T : SchematicObject
        {
            return editHandler.GetChangesNoConvert<T>();
        }

        /// <summary>
        /// The handler itself is returned, so callers share its live state rather than a snapshot.
        /// </summary>
        public IDataChangeProvider GetDataProvider()
        {
            return editHandler;
        }
    }

    public class CommandManagerWithoutRouting : SchCommandManager
    {
        public CommandManagerWithoutRouting(Core.DesignUtils.SchematicBuilder schematicBuilder, DesignUtils.SchDataModelUpdater dataModelUpdater, bool modifyConnectivityState = false) : base(schematicBuilder, dataModelUpdater, modifyConnectivityState)
        {
        }

        /// <summary>
        /// Each pin gets its own command, run against the inherited ChangeHandler; actionType is
        /// not consulted here.
        /// </summary>
        protected override void DisconnectPins(HashSet<Layer2Id> pinsToDisconnect, EditorActionType actionType)
        {
            foreach (var pinId in pinsToDisconnect)
            {
                var pinDisconnectAndRouteCmd = new Commands.Connectivity.PinBaseDisconnectAndOptimize(pinId);
                pinDisconnectAndRouteCmd.Execute(ChangeHandler);
            }
        }

        protected override void ProcessFullyConnected(Func<Layer2Id, Layer2Id, Command> commandFunc, HashSet<Layer2Id> fullyConnectedConnections, EditorActionType actionType)
        {
            // Rotations skip processing of fully connected connections, while every other action
            // uses the base behaviour.
            if (actionType == EditorActionType.Rotate)
            {
                return;
            }

            base.ProcessFullyConnected(commandFunc, fullyConnectedConnections, actionType);
        }
    }
}
