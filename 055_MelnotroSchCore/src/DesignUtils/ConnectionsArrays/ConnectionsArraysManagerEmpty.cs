/*
 * Do-nothing implementation of IConnectionsArraysManager. It stores nothing and publishes nothing,
 * so callers can use the manager the same way whether or not connection points are tracked.
 * ConnectionsArraysManagerFactory returns it for schematics whose SchData owner is not a sheet.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    public class ConnectionsArraysManagerEmpty : IConnectionsArraysManager
    {
        public void InitChangingProcess() { }
        public void AddConnectionsFromConnectionJunctions(Connection connection) { }
        public void AddOrUpdateConnectionsFromTheMiddleOfConnectionSegment(Connection connection, Layer2Id segmentJunction1Id, Layer2Id segmentJunction2Id, Point location, Layer2Id associatedObjectId) { }
        public void AddConnectionFromPinBase(PinBase pinBase) { }
        public void RestoreConnectionFromPinBase(PinBase pinBase) { }
        public void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId) { }
        public void RemoveUpdateOrRestoreConnectionsByAssociatedObjectId(Layer2Id associatedObjectId) { }

        public void FinishChangingProcess(CommandExecutor executor = null) { }
        public void PopulateChangesExternally(bool delayedPopulation) { }
        public void ClearArrays() { }
    }
}
