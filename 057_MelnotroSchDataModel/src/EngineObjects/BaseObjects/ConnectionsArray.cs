/*
 * Keeps the connection points of one schematic document, one entry per location, each with a count
 * of objects meeting there, a size and a manual-junction state. Entries sit in a SortedList
 * ordered by X and then Y, so index access walks them in that order and lookups by location are
 * binary searches. Adding at an occupied location raises its count instead of making a second
 * entry. Removals through RemoveAllConnectionsAt, resets and rebuilds ask the document's view
 * notifier to repaint the affected junction areas, either rectangle by rectangle or, for large
 * sets, with one full redraw. Junctions can also be derived from another array for a component's
 * pin ends or for a wire's path.
 */
using RT_SchDataModel;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Preferences;
using Basic;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class ConnectionsArray : IConnectionsArrayExt
    {
        private readonly ISchDocument ownerDocument;
        private readonly SortedList<TLocation, Connection> connections;

        public ConnectionsArray(ISchDocument ownerDocument)
        {
            this.ownerDocument = ownerDocument;
            // Orders by X and breaks ties with Y, so two locations compare equal only when both
            // coordinates match; e.g. (5,9) sorts after (5,3) and before (6,0).
            IComparer<TLocation> com = Comparer<TLocation>.Create((TLocation l1, TLocation l2) =>
                                                                  {
                                                                      int sm = l1.X - l2.X;
                                                                      if (sm == 0)
                                                                      {
                                                                          sm = l1.Y - l2.Y;
                                                                      }

                                                                      return sm;
                                                                  });

            connections = new SortedList<TLocation, Connection>(com);
        }

        public void AddConnection(TLocation argLocation)
        {
            if (connections.TryGetValue(argLocation, out var connection))
            {
                // Repeat adds at the same location only raise the count; the first add leaves the
                // count to the Connection constructor.
                connection.SetState_ObjectsCount(connection.GetState_ObjectsCount() + 1);
            }
            else
            {
                connections.Add(argLocation, new Connection(argLocation));
            }
        }

        public void AddConnection_WithSize(TLocation argLocation, TSize argSize)
        {
            if (connections.TryGetValue(argLocation, out var connection))
            {
                connection.SetState_ObjectsCount(connection.GetState_ObjectsCount() + 1);
                // The stored size is the largest one added at this location; a smaller size only
                // raises the count.
                if (argSize > connection.GetState_Size())
                {
                    connection.SetState_Size(argSize);
                }
            }
            else
            {
                connection = new Connection(argLocation);
                connection.SetState_Size(argSize);

                connections.Add(argLocation, connection);
            }
        }

        public void AddConnectionXY(int argx, int argy)
        {
            TLocation l = new TLocation {X = argx, Y = argy};
            AddConnection(l);
        }

        public void ResetAllConnections()
        {
            // Invalidation runs before Clear because it needs the old entries to know which areas
            // to repaint.
            GraphicallyInvalidate();
            connections.Clear();
        }

        public void GraphicallyInvalidate()
        {
            // Below 50 entries each junction area is invalidated on its own; at 50 or more a
            // single full redraw is sent instead, e.g. 49 entries give 49 rectangle notices and 50
            // give one redraw.
            if (connections.Count < 50)
            {
                foreach (var connection in connections.Values)
                {
                    GraphicallyInvalidateConnection(connection);
                }
            }
            else
            {
                ownerDocument.GetState_ViewNotifier().Notify_ZoomRedraw();
            }
        }

        private void GraphicallyInvalidateConnection(Connection connection)
        {
            var preferences = SchDataPreferences.Instance;
            // The radius comes from the junction size table indexed by the matching preference;
            // manual junctions get one extra unit.
            int r = connection.GetState_IsManualJunction()
                        ? Consts.cJunctionSizeArray[preferences.GetManualJunctionsSize()] + 1
                        : Consts.cJunctionSizeArray[preferences.GetWireAutoJunctionsSize()];
            TLocation l = connection.GetState_Location();
            // A square of side 2r centred on the junction; with location (100,200) and r of 4 it
            // spans X 96 to 104 and Y 196 to 204.
            TCoordRect cr = new TCoordRect {Left = l.X - r, Right = l.X + r, Bottom = l.Y - r, Top = l.Y + r};
            ownerDocument.GetState_ViewNotifier().Notify_InvalidateRectangle(cr);
        }

        public bool RemoveAllConnectionsAt(TLocation argLocation)
        {
            if (connections.TryGetValue(argLocation, out var connection))
            {
                GraphicallyInvalidateConnection(connection);
                connections.Remove(argLocation);
                return true;
            }

            return false;
        }

        public bool RemoveAllConnectionsForLine(TLocation argL1, TLocation argL2)
        {
            bool result = false;
            // Walks backwards so RemoveAt does not shift the indices still to be visited.
            for (int i = connections.Count - 1; i >= 0; i--)
            {
                // Each entry whose location hits the segment from argL1 to argL2 is removed;
                // result tells whether any was.
                if (GeometryUtils.HitLineSegment(connections.Values[i].GetState_Location(), argL1, argL2, 2, 0))
                {
                    connections.RemoveAt(i);
                    result = true;
                }
            }

            return result;
        }

        public IConnection GetConnectionAt(TLocation argLocation)
        {
            return connections.TryGetValue(argLocation, out var connection) ? connection : null;
        }

        public int GetState_ConnectionsCount()
        {
            return connections.Count;
        }

        public IConnection GetState_Connection(int argIndex)
        {
            // The index follows the X-then-Y order, not insertion order.
            return connections.Values[argIndex];
        }

        public void AddConnectionXY_WithSize(int argx, int argy, TSize argSize)
        {
            TLocation l = new TLocation {X = argx, Y = argy};
            AddConnection_WithSize(l, argSize);
        }

        public void AddJunctionsFromComponent(IConnectionsArray connectionsArraySrc,
                                              ISch_Component component)
        {
            // Only a SchComponent is handled; any other implementation adds nothing.
            SchComponent sCchComponent = component as SchComponent;
            if (sCchComponent != null)
            {
                // Counts the pins of the current part in the current mode and reads that many pins
                // by index.
                int count = sCchComponent.GetState_PinsForPart_ForCurrentMode_Count(sCchComponent.GetState_CurrentPartID());
                for (int i = 0; i < count; i++)
                {
                    ISchPin pin = sCchComponent.GetState_Pins_Pin(i);
                    TLocation hotSpot = pin.GetState_Location();
                    // The pin's far end is first placed one pin length to the right of the hot
                    // spot, then turned about the hot spot by the pin's orientation; with hot spot
                    // (10,0) and length 30 the unturned end is (40,0).
                    TLocation pinEnd = new TLocation {X = hotSpot.X + pin.GetState_PinLength(), Y = hotSpot.Y};
                    pinEnd = GeometryUtils.RotateLocation(hotSpot, pin.GetState_Orientation(), pinEnd);
                    // With no connection at the pin end the lifted comparison is false; otherwise
                    // three or more objects meeting there make it a junction in this array.
                    if (connectionsArraySrc.GetConnectionAt(pinEnd)?.GetState_ObjectsCount() >= 3)
                    {
                        AddConnection(pinEnd);
                    }
                }
            }
        }

        public void AddJunctionsFromWire(IConnectionsArray connectionsArraySrc, ISch_Wire wire)
        {
            SchWire schWire = wire as SchWire;
            if (schWire != null)
            {
                int count = connectionsArraySrc.GetState_ConnectionsCount();
                for (int i = 0; i < count; i++)
                {
                    IConnection connection = connectionsArraySrc.GetState_Connection(i);
                    // Only source points with three or fewer objects are considered, and of those
                    // only the ones the wire's polyline reports a positive hit for are added.
                    if (connection.GetState_ObjectsCount() <= 3)
                    {
                        TLocation loc = connection.GetState_Location();
                        int hit = schWire.IsPointOnPolyline(loc, true);
                        if (hit > 0)
                        {
                            AddConnection(loc);
                        }
                    }
                }
            }
        }

        public void UpdateConnections(IEnumerable<(TLocation connectionLocation, int marker, TSize size, bool isManual)> connectionsDetails)
        {
            // Old areas are invalidated before Clear and new ones after filling, so both vanished
            // and new junctions get repainted.
            GraphicallyInvalidate();
            connections.Clear();

            foreach (var connectionDetail in connectionsDetails)
            {
                // For a repeated location the first detail wins and later ones are skipped, with
                // no count increase.
                if (!connections.ContainsKey(connectionDetail.connectionLocation))
                {
                    Connection connection = new Connection(connectionDetail.connectionLocation, connectionDetail.marker, connectionDetail.size, connectionDetail.isManual);
                    connections.Add(connectionDetail.connectionLocation, connection);
                }
            }

            GraphicallyInvalidate();
        }
    }
}
