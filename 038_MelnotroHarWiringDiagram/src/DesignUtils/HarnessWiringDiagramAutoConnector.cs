/*
 * Keeps a wiring diagram's auto-connect surface and connections array in step with its wires. For
 * each wire, its junction points and segment sections are added to the surface and its connections
 * are added to the array manager; they are removed again by wire and junction ids. When edits are
 * applied, removal works from each changed wire's previous state, and reconnection re-collects
 * from its new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Har.Base.Editor;
using Melnotro.Har.Base.Design;
using Melnotro.Har.WiringDiagram.Design;
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;

namespace Melnotro.Har.WiringDiagram.DesignUtils
{
    public class HarnessWiringDiagramAutoConnector : HarnessDocumentAutoConnector
    {
        /// <summary>
        /// Reads the base manager through the wiring-diagram interface; `as` yields null instead of
        /// throwing if the manager is of another type.
        /// </summary>
        private IHarnessWiringDiagramConnectionsArrayManager ConnectionsArrayManager => base.ConnectionsArrayManager as IHarnessWiringDiagramConnectionsArrayManager;

        public HarnessWiringDiagramAutoConnector(HarnessWiringDiagram wiringDiagram, IHarnessWiringDiagramConnectionsArrayManager connectionsArrayManager) : base(wiringDiagram, connectionsArrayManager)
        {
        }
#region SurfaceObjects
        /// <summary>
        /// The surface is sized to the document's X and Y extent.
        /// </summary>
        protected override SurfaceObjects CreateSurfaceObjects(int documentSizeX, int documentSizeY)
        {
            return new HarnessWiringDiagramSurfaceObjects(documentSizeX, documentSizeY);
        }
        #endregion

        public override void CollectPointsFromObjects(IEnumerable<PlaceableObject> placeableObjects)
        {
            // Every wire collected between this call and FinishChangingProcess belongs to one
            // change batch, so the two calls must stay paired.
            ConnectionsArrayManager.InitChangingProcess();

            foreach (PlaceableObject po in placeableObjects)
            {
                // Placeable objects that are not wires add nothing.
                if (po is HarnessWire wire) 
                    CollectPointsFromWire(wire);
            }

            ConnectionsArrayManager.FinishChangingProcess();
        }

        /// <summary>
        /// Points are keyed by location plus wire and junction id, and sections by both endpoints
        /// plus wire and both junction ids; RemovePointsFromWire uses the same keys, so the two
        /// must change together.
        /// </summary>
        private void CollectPointsFromWire(HarnessWire wire)
        {
            foreach (HarnessWireJunction wireJunction in wire.Junctions)
            {
                SurfaceObjects.AddPoint(wireJunction.Location, wire.Id, wireJunction.Id);
            }

            foreach (HarnessWireSegment wireSegment in wire.GetSegments(true))
            {
                SurfaceObjects.AddSection(wireSegment.GetPoint1(), wireSegment.GetPoint2(), wire.Id, wireSegment.Junction1.Id, wireSegment.Junction2.Id);
            }

            ConnectionsArrayManager.AddConnectionsFromWire(wire);
        }

        public override void RemovePointsFromObjects(CommandsExecutor commandsExecutor, Func<Layer2Id, bool> isChangeValid)
        {
            // Because && binds tighter than ||, deleted wires are always removed, while updated
            // wires are removed only when isChangeValid accepts their id.
            foreach (ChangeData<HarnessWire> wireChange in commandsExecutor.GetChanges<HarnessWire>(change => change.IsDeleted || change.IsUpdated && isChangeValid(change.Id)))
            {
                // OrgObject is the wire before the change, matching the geometry its surface
                // entries were registered with.
                RemovePointsFromWire(wireChange.OrgObject);
            }
        }

        private void RemovePointsFromWire(HarnessWire wire)
        {
            foreach (HarnessWireJunction wireJunction in wire.Junctions)
            {
                SurfaceObjects.RemovePoint(wireJunction.Location, wire.Id, wireJunction.Id);
            }

            foreach (HarnessWireSegment wireSegment in wire.GetSegments(true))
            {
                SurfaceObjects.RemoveSection(wireSegment.GetPoint1(), wireSegment.GetPoint2(), wire.Id, wireSegment.Junction1.Id, wireSegment.Junction2.Id);
            }

            ConnectionsArrayManager.RemoveConnectionsByOwnerObjectId(wire.Id);
        }

        public override void CreateConnectionsBetweenObjects(CommandsExecutor commandsExecutor, Func<Layer2Id, bool> isChangeValid)
        {
            ConnectWires(commandsExecutor, isChangeValid);
        }

        private void ConnectWires(CommandsExecutor commandsExecutor, Func<Layer2Id, bool> isChangeValid)
        {
            // Deleted wires are skipped here; created and updated wires that pass isChangeValid
            // are re-registered from NewObject.
            foreach (HarnessWire wire in commandsExecutor.GetChanges<HarnessWire>(change => !change.IsDeleted && isChangeValid(change.Id)).Select(change => change.NewObject))
            {
                // ConnectWire runs before this wire's new points are added, so it sees the surface
                // without them.
                ConnectWire(wire);
                CollectPointsFromWire(wire);
            }
        }

        private void ConnectWire(HarnessWire wire)
        {
        }
    }
}
