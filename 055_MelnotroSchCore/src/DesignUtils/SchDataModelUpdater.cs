/*
 * Writes edits made on the editor's model objects back into the graphical objects of the schematic
 * data model, acting as a visitor. UpdateDataModel and RevertDataModel walk an edit handler's
 * changes and call Accept, which dispatches to a Visit overload. Each overload finds the owner
 * graphical object through GetOwner, then moves, rotates or mirrors it, or rebuilds its vertices.
 * GetOwner records each owner it touches and sends a begin-modify robot message once per owner.
 * Afterwards RobotsEndModify or RobotsCancelModify must be called to send the matching message,
 * reset the owners and empty the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using static Melnotro.Sch.Layer2Base.Extensions.GeometryExtensions;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// The owners set lives on the instance, so one updater collects owners across several update
    /// or revert calls until an end or cancel call flushes them.
    /// </summary>
    public class SchDataModelUpdater : ISchObjectVisitor
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Ids passed to the robot manager. Begin is sent once per owner from GetOwner, end or
        /// cancel once per owner when the set is flushed, and unload when RemoveSchData destroys an
        /// owner.
        /// </summary>
        private const ushort BeginModifyMessage = 2;
        private const ushort EndModifyMessage = 3;
        private const ushort CancelModifyMessage = 5;
        private const ushort UnloadDocumentMessage = 7;

        private readonly IRobotManager robotManager;
        /// <summary>
        /// A HashSet, so an owner reached through several objects, or several times for one object,
        /// gets only one begin message.
        /// </summary>
        private readonly HashSet<IGraphicalObject> owners = new HashSet<IGraphicalObject>();

        public bool EnableRobots { get; set; }

        public SchDataModelUpdater()
        {
            EnableRobots = true;
            // The robot manager is optional; messages are sent only when it is present and
            // EnableRobots is true, which is the default.
            robotManager = IoCProvider.ResolveOptional<IRobotManager>();
        }

        /// <summary>
        /// Throws ArgumentException, naming the object id and location, when the owner is not an
        /// IGraphicalObject. Visit methods call this more than once for the same data, for example
        /// Visit(Part) and then VisitBase; the set check limits the begin message to the first
        /// call, while every call invalidates the owner.
        /// </summary>
        public IGraphicalObject GetOwner(ISchDataGraphicalObject graphicalObject)
        {
            object owner = graphicalObject.GetOwner();
            IGraphicalObject result = owner as IGraphicalObject;
            if (result == null)
            {
                throw new ArgumentException(string.Format("Object of type {0} at {1} has no owner graphical object", graphicalObject.GetObjectID(), graphicalObject.GetLocation().ToPoint()));
            }

            if (!owners.Contains(result))
            {
                owners.Add(result);
                if (EnableRobots)
                {
                    robotManager?.SendMessage(result, Consts.c_BroadCast, BeginModifyMessage, Consts.c_NoEventData);
                }
            }

            result.GraphicallyInvalidate();

            return result;
        }

        /// <summary>
        /// Restores the data model from each change's original object. An updated object whose
        /// original had no data but whose new version does loses that new data. An updated object
        /// whose original has data is visited, so the original's state is written back. An added
        /// object with data has its data removed. All other changes are skipped.
        /// </summary>
        public void RevertDataModel(ModelEditHandler editHandler)
        {
            foreach (ChangeModel<SchematicObject> change in editHandler.GetChanges())
            {
                if (change.IsUpdated)
                {
                    if (!change.OrgObject.HasSchDataModel() && change.NewObject.HasSchDataModel())
                    {
                        RemoveSchData(change.NewObject);
                    }
                    else if (change.OrgObject.HasSchDataModel())
                    {
                        change.OrgObject.Accept(this);
                    }
                }
                else if (change.IsAdded && change.NewObject.HasSchDataModel())
                {
                    RemoveSchData(change.NewObject);
                }
            }
        }

        /// <summary>
        /// Removes the owner from its document when it has one, sends unload if robots are enabled
        /// and destroys the owner. The owner is not added to the owners set. The model object's
        /// data link is cleared even when no graphical owner was found.
        /// </summary>
        private void RemoveSchData(SchematicObject obj)
        {
            if (obj.SchData.GetOwner() is IGraphicalObject gObj)
            {
                gObj.GetDocument()?.I_UnRegisterFromDocument(gObj);
                if (EnableRobots)
                {
                    robotManager?.SendMessage(gObj, Consts.c_BroadCast, UnloadDocumentMessage, Consts.c_NoEventData);
                }

                gObj.DestroyObject();
            }

            obj.SetSchData(null);
        }

        /// <summary>
        /// Deleted changes are filtered out first. An object without data is skipped. An object
        /// whose owner is not graphical is logged and skipped, so GetOwner never throws here. After
        /// the object itself, its field objects listed under its id in ownerToObjects are visited,
        /// and an id the container does not resolve is skipped.
        /// </summary>
        public void UpdateDataModel(ModelEditHandler editHandler, MultiMapFast<Layer2Id, Layer2Id> ownerToObjects)
        {
            foreach (ChangeModel<SchematicObject> change in editHandler.GetChanges(chg => !chg.IsDeleted))
            {
                SchematicObject obj = change.NewObject;
                if (obj is null || !obj.HasSchDataModel())
                {
                    continue;
                }

                if (obj.SchData.GetOwner() is not IGraphicalObject)
                {
                    Logger.Error($"Object of type {obj.SchData.GetObjectID()} at {obj.Location} has no owner graphical object");
                    continue;
                }

                obj.Accept(this);

                if (obj is IFieldObjectsContainer container && ownerToObjects.TryGetValue(obj.Id, out IEnumerable<Layer2Id> layer2Ids))
                {
                    foreach (Layer2Id layer2Id in layer2Ids)
                    {
                        container.GetFieldObject(layer2Id)?.Accept(this);
                    }
                }
            }
        }

        /// <summary>
        /// With no owners this does nothing. Otherwise it sends end-modify to each owner when
        /// robots are enabled, and then always resets and forgets the owners.
        /// </summary>
        public void RobotsEndModify()
        {
            if (owners.Count == 0)
            {
                return;
            }

            if (EnableRobots)
            {
                foreach (IGraphicalObject owner in owners)
                {
                    robotManager?.SendMessage(owner, Consts.c_BroadCast, EndModifyMessage, Consts.c_NoEventData);
                }
            }

            ClearInternal();
        }

        /// <summary>
        /// Mirrors RobotsEndModify, but sends cancel-modify instead of end-modify.
        /// </summary>
        public void RobotsCancelModify()
        {
            if (owners.Count == 0)
            {
                return;
            }

            if (EnableRobots)
            {
                foreach (IGraphicalObject owner in owners)
                {
                    robotManager?.SendMessage(owner, Consts.c_BroadCast, CancelModifyMessage, Consts.c_NoEventData);
                }
            }

            ClearInternal();
        }

        /// <summary>
        /// Each owner gets SetState_xSizeySize and is invalidated before the set is cleared. After
        /// the clear, the next GetOwner on the same owner sends a new begin message.
        /// </summary>
        private void ClearInternal()
        {
            foreach (IGraphicalObject owner in owners)
            {
                owner.SetState_xSizeySize();
                owner.GraphicallyInvalidate();
            }

            owners.Clear();
        }

        public void Visit(Blanket blanket)
        {
            ISchDataBlanket schBlanket = blanket.SchData;
            IPolygon polygon = GetOwner(schBlanket) as IPolygon;

            IReadOnlyList<Section> sections = blanket.GetSections();
            // Every section is written, so the polygon vertex count follows the section count and
            // extra polygon vertices are dropped.
            int verticesCount = sections.Count;
            // The count is set and then synchronized to the inner location store before any vertex
            // is written.
            polygon.SetState_VerticesCount(verticesCount);
            polygon.SynchronizeLocationCountToInner();

            for (int j = 0; j < verticesCount; j++)
            {
                TLocation newLocation = sections[j].GetPoint1().ToLocation();
                // Vertex indexes are 1-based: section 0's first point becomes vertex 1. Only
                // Point1 of each section is used.
                polygon.SetState_Vertex(j + 1, newLocation);
            }
        }

        public void Visit(Bus bus)
        {
            VisitConnection(bus);
        }

        public void Visit(BusEmpty busEmpty)
        {
            // The cast sends the empty variant through the Bus overload, so both get the same wire
            // rebuild.
            Visit((Bus)busEmpty);
        }

        public void Visit(BusEntry busEntry)
        {
            ISchDataBusEntry schBusEntry = busEntry.SchData;
            VisitPartBase(busEntry, schBusEntry);

            // The corner is written only when the owner is an IBusEntry. Any other owner keeps
            // just the location update from VisitPartBase.
            if (GetOwner(schBusEntry) is IBusEntry entry)
            {
                entry.SetState_Corner(busEntry.GetCornerLocation().ToLocation());
            }
        }

        public void Visit(CompileMask compileMask)
        {
            ISchDataCompileMask schCompileMask = compileMask.SchData;
            IGraphicalObject owner = GetOwner(schCompileMask);
            // The model's orientation is applied to the owner before the location check in
            // VisitBase.
            UpdateOrientation(compileMask, owner);
            VisitBase(compileMask, schCompileMask);
        }

        public void Visit(CrossSheetConnector crossSheet)
        {
            ISchDataCrossSheetConnector schCrossSheetConnector = crossSheet.SchData;
            IGraphicalObject graphicalObject = GetOwner(schCrossSheetConnector);

            // The model's state is compared against the flags stored in the data. Mirroring is
            // applied first, and Rotate then takes the model's mirror state into account.
            Mirror(crossSheet, schCrossSheetConnector.GetIsMirrored(), graphicalObject);
            Rotate(crossSheet, schCrossSheetConnector.GetOrientation(), graphicalObject);

            VisitPartBase(crossSheet, schCrossSheetConnector);
        }

        public void Visit(DifferentialPair diffPair)
        {
            Visit((ParameterSetBase)diffPair);
        }

        public void Visit(HarnessConnector harnessConnector)
        {
            ISchDataHarnessConnector schHarnessConnector = harnessConnector.SchData;
            IGraphicalObject graphicalObject = GetOwner(schHarnessConnector);

            UpdateOrientation(harnessConnector, graphicalObject);

            VisitEntryContainer(harnessConnector, schHarnessConnector);
        }

        public void Visit(ManualJunction manualJunction)
        {
            ISchDataJunction schDataObject = manualJunction.SchData;
            IGraphicalObject owner = GetOwner(schDataObject);
            // Unlike VisitBase, this moves the owner even when the location is unchanged.
            owner.MoveToXY(manualJunction.Location.X, manualJunction.Location.Y);
            owner.GraphicallyInvalidate();
        }

        public void Visit(Net net)
        {
            VisitConnection(net);
        }
        
        public void Visit(NetEmpty netEmpty)
        {
            Visit((Net)netEmpty);
        }

        public void Visit(NetLabel netLabel)
        {
            Visit((Label)netLabel);
        }

        public void Visit(NoErc noErc)
        {
            ISchDataNoERC schNoERC = noErc.SchData;
            IGraphicalObject graphicalObject = GetOwner(schNoERC);

            Rotate(noErc, schNoERC.GetOrientation(), graphicalObject);

            VisitDirective(noErc, schNoERC);
        }

        public void Visit(ParameterSet parameterSet)
        {
            Visit((ParameterSetBase)parameterSet);
        }

        public void Visit(Part part)
        {
            ISchDataComponent component = part.SchData;
            IGraphicalObject graphicalObject = GetOwner(component);

            Mirror(part, component.GetIsMirrored(), graphicalObject);
            Rotate(part, component.GetOrientation(), graphicalObject);

            VisitPartBase(part, component);
            // Pins are updated after the part has been mirrored, rotated and moved, so their end
            // locations are compared after those changes.
            ProcessPins(part.GetPins(false));
        }

        public void Visit(Port port)
        {
            ISchDataPort schPort = port.SchData;
            IGraphicalObject owner = GetOwner(schPort);
            UpdateOrientation(port, owner);
            VisitPartBase(port, schPort);
            // Runs after the pins' owner has been moved and oriented, so the width is taken from
            // the pins' current locations.
            UpdatePortLength(port, schPort);
        }

        private void UpdatePortLength(Port port, ISchDataPort schPort)
        {
            Point pin1Loc = port.GetPin1().Location;
            Point pin2Loc = port.GetPin2().Location;
            // The width is the Manhattan distance between the two pins. For example, pins at
            // (10,0) and (40,0) give 30, and a vertical port yields only the Y difference.
            int width = Math.Abs(pin1Loc.X - pin2Loc.X) + Math.Abs(pin1Loc.Y - pin2Loc.Y);

            // The width is written only when it differs, which avoids a needless change to the
            // data.
            if (width != schPort.GetWidth())
            {
                schPort.SetWidth(width);
            }
        }

        public void Visit(PowerObject powerObject)
        {
            ISchDataPower schPower = powerObject.SchData;
            IGraphicalObject graphicalObject = GetOwner(schPower);

            Mirror(powerObject, schPower.GetIsMirrored(), graphicalObject);
            Rotate(powerObject, schPower.GetOrientation(), graphicalObject);

            VisitPartBase(powerObject, schPower);
        }

        public void Visit(Probe probe)
        {
            ISchDataProbe schProbe = probe.SchData;
            IGraphicalObject graphicalObject = GetOwner(schProbe);

            Rotate(probe, schProbe.GetOrientation(), graphicalObject);

            VisitDirective(probe, schProbe);
        }

        public void Visit(SheetSymbol sheetSymbol)
        {
            ISchDataSheetSymbol schSheetSymbol = sheetSymbol.SchData;
            IGraphicalObject owner = GetOwner(schSheetSymbol);
            UpdateOrientation(sheetSymbol, owner);
            VisitEntryContainer(sheetSymbol, schSheetSymbol);
        }

        public void Visit(SignalHarness signalHarness)
        {
            VisitConnection(signalHarness);
        }

        public void Visit(SignalHarnessEmpty signalHarnessEmpty)
        {
            Visit((SignalHarness)signalHarnessEmpty);
        }
        
        /// <summary>
        /// Registers and invalidates the owner, then lets the object copy its own state into its
        /// data. BaseObject, Polygon, NoErcInactive, BlanketCollapsed and CompileMaskCollapsed
        /// reach this overload through casts.
        /// </summary>
        public void Visit(SchematicDataObject schematicDataObject)
        {
            GetOwner(schematicDataObject.SchData);
            schematicDataObject.ApplyChangesToSchData();
        }

        public void Visit(BaseObject baseObject)
        {
            Visit((SchematicDataObject)baseObject);
        }

        public void Visit(Polygon polygon)
        {
            Visit((SchematicDataObject)polygon);
        }

        public void Visit(NoErcInactive noErcInactive)
        {
            Visit((SchematicDataObject)noErcInactive);
        }

        public void Visit(BlanketCollapsed blanketCollapsed)
        {
            Visit((SchematicDataObject)blanketCollapsed);
        }

        public void Visit(CompileMaskCollapsed compileMaskCollapsed)
        {
            Visit((SchematicDataObject)compileMaskCollapsed);
        }

        public void Visit(Label label)
        {
            ISchDataLabel schData = label.SchData;
            VisitLabel(label, schData);
        }

        public void Visit(Parameter parameter)
        {
            ISchDataParameter schData = parameter.SchData;
            VisitLabel(parameter, schData);
        }

        public void Visit(TextFrame textFrame)
        {
            // A text frame takes its data through GetSchData. It gets no rotation or mirror, only
            // a location update.
            VisitBase(textFrame, textFrame.GetSchData());
        }

        /// <summary>
        /// Shared by DifferentialPair and ParameterSet, which cast to this private overload. Only
        /// rotation is applied; there is no mirroring.
        /// </summary>
        private void Visit(ParameterSetBase parameterSetBase)
        {
            ISchDataParameterSet schParameterSet = parameterSetBase.SchData;
            IGraphicalObject graphicalObject = GetOwner(schParameterSet);

            Rotate(parameterSetBase, schParameterSet.GetOrientation(), graphicalObject);

            VisitDirective(parameterSetBase, schParameterSet);
        }

        /// <summary>
        /// Shared by Label and Parameter; NetLabel reaches it through the Label overload. Mirror is
        /// applied before rotate, and then the location is updated.
        /// </summary>
        private void VisitLabel(CoreCanvasObject label, ISchDataLabel schData)
        {
            IGraphicalObject graphicalObject = GetOwner(schData);

            Mirror(label, schData.GetIsMirrored(), graphicalObject);
            Rotate(label, schData.GetOrientation(), graphicalObject);

            VisitBase(label, schData);
        }

        private void VisitEntryContainer(EntryContainer entryContainer, ISchDataRectangularEntryContainer schData)
        {
            VisitPartBase(entryContainer, schData);
            ProcessEntries(entryContainer.GetEntries());
        }

        private void VisitPartBase(PartBase partBase, ISchDataGraphicalObject schData)
        {
            VisitBase(partBase, schData);
        }
        
        /// <summary>
        /// Each pin's orientation is set absolutely from the model. The pin's data is then moved by
        /// Point.Diff of the model pin location and the data end location.
        /// </summary>
        private void ProcessPins(IEnumerable<Pin> pins)
        {
            foreach (Pin pin in pins)
            {
                ISchDataPin schData = pin.SchData;
                schData.SetOrientation(pin.Orientation.ToRotation());
                Point diff = Point.Diff(pin.Location, schData.GetEndLocation());
                schData.MoveByXY(diff.X, diff.Y);
            }
        }

        /// <summary>
        /// Each entry writes its own data; no owner is registered here for the entries.
        /// </summary>
        private void ProcessEntries(IEnumerable<BasicEntry> entries)
        {
            foreach (BasicEntry entry in entries)
            {
                entry.UpdateSchData();
            }
        }

        private void VisitConnection(Connection connection)
        {
            // An owner that is not an IWire is still registered by GetOwner, but its vertices are
            // left unchanged.
            if (GetOwner(connection.SchData) is not IWire wire)
            {
                return;
            }

            WireOptimizer optimizer = new WireOptimizer(connection);

            var simplePathPoints = optimizer.GetSimplePath().ToList();

            // The wire is rebuilt from the optimizer's simplified path. All vertices are cleared,
            // the count is set, and the points are written at 1-based indexes. Then the wire's
            // location is set to the connection's location.
            wire.ClearAllVertices();
            wire.SetState_VerticesCount(simplePathPoints.Count);
            for (int i = 0; i < simplePathPoints.Count; i++)
            {
                TLocation newLocation = simplePathPoints[i].ToLocation();
                wire.SetState_Vertex(i + 1, newLocation);
            }

            wire.SetState_Location(connection.Location.ToLocation());

            wire.GraphicallyInvalidate();
        }

        private void VisitDirective(DirectiveObject directiveObject, ISchDataGraphicalObject schData)
        {
            VisitBase(directiveObject, schData);
        }

        private void VisitBase(CoreCanvasObject obj, ISchDataGraphicalObject schData)
        {
            // Null data returns before GetOwner, so no owner is registered and no message is sent.
            if (schData == null)
            {
                return;
            }
            IGraphicalObject graphicalObject = GetOwner(schData);

            Point newLocation = obj.Location;

            // The move happens only when the stored location differs from the model's, but the
            // owner is invalidated either way.
            if (schData.GetLocation().ToPoint() != newLocation)
            {
                graphicalObject.MoveToXY(newLocation.X, newLocation.Y);
            }

            graphicalObject.GraphicallyInvalidate();
        }

        private void Rotate(CoreCanvasObject obj, TRotationBy90 oldOrientation, IGraphicalObject graphicalObject)
        {
            // The owner is rotated about the object's location by the difference between the
            // stored and model orientations. The model's mirror state is passed in, so the
            // difference accounts for it.
            if (obj.Orientation != oldOrientation)
            {
                TRotationBy90 diff = CommandUtils.RotationDifference(oldOrientation, obj.Orientation, obj.IsMirrored);
                RotateBasic(obj.Location, diff, graphicalObject);
            }
        }

        private void Mirror(CoreCanvasObject obj, bool isMirrored, IGraphicalObject graphicalObject)
        {
            if (obj.IsMirrored != isMirrored)
            {
                MirrorBasic(obj.Location, graphicalObject);
            }
        }

        /// <summary>
        /// Unlike Rotate and Mirror, this applies the model's full orientation and mirror state to
        /// the owner, then resets the model to r0 and unmirrored. A later visit therefore does not
        /// apply the same transform again. Rotation is done here before mirroring.
        /// </summary>
        private void UpdateOrientation(CoreCanvasObject obj, IGraphicalObject graphicalObject)
        {
            if (obj.Orientation != TRotationBy90.r0)
            {
                RotateBasic(obj.Location, obj.Orientation, graphicalObject);
                obj.Orientation = TRotationBy90.r0;
            }

            if (obj.IsMirrored)
            {
                MirrorBasic(obj.Location, graphicalObject);
                obj.IsMirrored = false;
            }
        }

        private void RotateBasic(Point centerPoint, TRotationBy90 rotation, IGraphicalObject graphicalObject)
        {
            graphicalObject.RotateBy90(centerPoint.ToLocation(), rotation);
        }

        private void MirrorBasic(Point axis, IGraphicalObject graphicalObject)
        {
            graphicalObject.Mirror(axis.ToLocation());
        }
    }
}
