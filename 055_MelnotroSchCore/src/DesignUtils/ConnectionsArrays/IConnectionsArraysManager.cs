/*
 * Declares building connection arrays from connections, segment points and pin bases. Other
 * members start and finish a change, push changes out and clear every array.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Core.Editor;

namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    public interface IConnectionsArraysManager
    {
        void InitChangingProcess();
        void AddConnectionsFromConnectionJunctions(Connection connection);
        void AddOrUpdateConnectionsFromTheMiddleOfConnectionSegment(Connection connection, Layer2Id segmentJunction1Id, Layer2Id segmentJunction2Id, Point location, Layer2Id associatedObjectId);
        void AddConnectionFromPinBase(PinBase pinBase);
        void RestoreConnectionFromPinBase(PinBase pinBase);
        void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId);
        void RemoveUpdateOrRestoreConnectionsByAssociatedObjectId(Layer2Id associatedObjectId);
        /// <summary>
        /// The executor parameter defaults to null, so callers may finish without passing one.
        /// </summary>
        void FinishChangingProcess(CommandExecutor executor = null);
        void PopulateChangesExternally(bool delayedPopulation);
        void ClearArrays();
    }
}
