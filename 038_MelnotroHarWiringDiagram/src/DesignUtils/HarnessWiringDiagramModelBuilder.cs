/*
 * Turns harness data objects into wiring-diagram model objects and applies them through commands
 * from HarnessWiringDiagramCommandsFactory. The constructor gives the base builder an auto
 * connector built with the manager chosen by the connections manager factory. Components and wires
 * are added through ExecuteCommand. An update deletes the existing object with the same id first
 * and then adds the new one. Wires whose data has no vertices are not added.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Har.Base.Editor.Commands;
using Melnotro.Har.Base.Extensions;
using Melnotro.Har.WiringDiagram.Design;
using Melnotro.Har.WiringDiagram.DesignUtils.Factories;
using Melnotro.Har.WiringDiagram.Editor;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Har.WiringDiagram.DesignUtils
{
    public class HarnessWiringDiagramModelBuilder : HarnessDocumentModelBuilder
    {
        public HarnessWiringDiagramModelBuilder(HarnessWiringDiagram wiringDiagram)
            :base(wiringDiagram, new HarnessWiringDiagramAutoConnector(wiringDiagram,
                                                                       HarnessWiringDiagramConnectionsArrayManagerFactory.CreateManager(wiringDiagram)))
        {
        }

        /// <summary>
        /// With deleteExisting true, this is a delete followed by an add under the same id. With
        /// deleteExisting false, the new component is added and nothing is removed. The pins come
        /// from the data component's harness pins.
        /// </summary>
        public void AddOrUpdateComponent(ISchDataHarnessComponent dataComponent,
                                         Layer2Id dataComponentId,
                                         bool deleteExisting)
        {
            if (deleteExisting)
                DeleteObject<HarnessComponent>(dataComponentId);
            IEnumerable<ISchDataHarnessPin> pins = dataComponent.GetPins<ISchDataHarnessPin>();
            var component = new HarnessComponent(dataComponentId, dataComponent, pins);
            ExecuteCommand(HarnessWiringDiagramCommandsFactory.Instance.GetAddObjectCommand(component));
        }

        public void AddOrUpdateWire(ISchDataHarnessWire dataWire,
                                    Layer2Id dataWireId,
                                    bool deleteExisting)
        {
            // The delete runs before the vertex check, so updating a wire whose data now has no
            // vertices removes the old wire and adds nothing.
            if (deleteExisting)
                DeleteObject<HarnessWire>(dataWireId);
            if (TryGetPointsToCreateJunctionsFrom(dataWire, out var junctionsPoints))
            {
                var wire = new HarnessWire(dataWireId, dataWire, junctionsPoints);
                ExecuteCommand(HarnessWiringDiagramCommandsFactory.Instance.GetAddObjectCommand(wire));
            }
        }

        /// <summary>
        /// Returns false with an empty sequence when the wire has no vertices. Otherwise it returns
        /// true with the vertices converted to points.
        /// </summary>
        private bool TryGetPointsToCreateJunctionsFrom(ISchDataHarnessWire dataWire,
                                                       out IEnumerable<Point> junctionsPoints)
        {
            var vertices = dataWire.GetVertices();
            // Count() here only decides whether any vertex exists.
            if (vertices.Count() == 0)
            {
                junctionsPoints = Enumerable.Empty<Point>();
                return false;
            }
            junctionsPoints = vertices.GetPoints();
            return true;
        }

        /// <summary>
        /// Overrides the base hook so that disconnect commands come from the wiring-diagram command
        /// factory.
        /// </summary>
        protected override DisconnectObjectCommand GetDisconnectObjectCommand(Type placeableObjectType,
                                                                              Layer2Id placeableObjectId)
        {
            return HarnessWiringDiagramCommandsFactory.Instance.GetDisconnectObjectCommand(placeableObjectType,
                                                                                           placeableObjectId);
        }

        /// <summary>
        /// Deleting an object of type T by id goes through a command, as additions do, instead of
        /// removing the object directly.
        /// </summary>
        public override void DeleteObject<T>(Layer2Id dataObjectId)
        {
            ExecuteCommand(HarnessWiringDiagramCommandsFactory.Instance.GetDeleteObjectCommand<T>(dataObjectId));
        }
    }
}
