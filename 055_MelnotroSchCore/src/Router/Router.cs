/*
 * Reroutes schematic wires after parts or connections have been moved in an edit session. The
 * public Route pass first reverts connection edits not registered through
 * RegisterTransformedObject. It then turns each pin left behind by a moved connection, and each
 * connected pin of a changed part, into a route entry. One obstacle set is built from the canvas
 * plus pending changes, with the labels and directives of the affected connections removed.
 * Entries are sorted and routed in turn, each path spliced into its connection and the result
 * added back as an obstacle, while CreateRoute only returns the points of a single search.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using RT_SchDataModel;
using Rt_Core;
using Rt_Schematic;
using SCHInterfaces;
using Point = Melnotro.Sch.Layer2Base.Design.Geometry.Point;

namespace Melnotro.Sch.Core.Router;

public class Router : IRouter {
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    private readonly IRouteCanvas canvas;
    private readonly ModelEditHandler editHandler;
    /// <summary>
    /// Connections in this set keep their edits while other changed connections are reverted, and
    /// pins whose owner is in the set are not rerouted.
    /// </summary>
    private readonly HashSet<Layer2Id> transformedObjects = new();

    public Router(IRouteCanvas canvas, ModelEditHandler editHandler) {
        this.canvas = canvas;
        this.editHandler = editHandler;
    }

    /// <summary>
    /// Sorts in place: two entries whose sources face the same axis are ordered by the crossing
    /// coordinate, any other pair by comparing source points. Order matters because each routed
    /// connection becomes an obstacle for the next.
    /// </summary>
    private void OrderBySource(List<RouteEntry> toRoute) {
        toRoute.Sort((r1, r2) => {
            if (r1.SrcOrientation.IsVertical() && r2.SrcOrientation.IsVertical()) {
                return SortVertical(r1, r2);
            }

            if (r1.SrcOrientation.IsHorizontal() && r2.SrcOrientation.IsHorizontal()) {
                return SortHorizontal(r1, r2);
            }

            return r1.SrcLocation.CompareTo(r2.SrcLocation);
        });
    }

    /// <summary>
    /// Orders by source X, flipped when both entries route left and flipped again when the first
    /// entry's destination does not face opposite its source. Example: X 10 against 20 gives -1; if
    /// both route left it becomes 1, so the entry at 20 is routed first.
    /// </summary>
    private static int SortVertical(RouteEntry r1, RouteEntry r2) {
        var res = r1.SrcLocation.X.CompareTo(r2.SrcLocation.X);
        if (r1.RouteLeft() && r2.RouteLeft()) {
            res = -res;
        }


        if (r1.DestOrientation != r1.SrcOrientation.Opposite()) {
            res = -res;
        }

        return res;
    }

    /// <summary>
    /// Same scheme on the Y axis, with the first flip driven by both entries routing to the bottom.
    /// </summary>
    private static int SortHorizontal(RouteEntry r1, RouteEntry r2) {
        var res = r1.SrcLocation.Y.CompareTo(r2.SrcLocation.Y);
        if (r1.RouteBottom() && r2.RouteBottom()) {
            res = -res;
        }

        if (r1.DestOrientation != r1.SrcOrientation.Opposite()) {
            res = -res;
        }

        return res;
    }

    /// <summary>
    /// Obstacles come from the canvas and every pending change; the model is not modified, only the
    /// path points are returned.
    /// </summary>
    public List<Point> CreateRoute(
            Point srcLocation, Orientations srcOrientation, Point dstLocation, Orientations dstOrientation, Rt_Schematic.TObjectId connectionType) {
        var obstacles = new ObstacleBuilder().Build((SchematicData)canvas, editHandler.GetChanges());
        RouterUtils.PrintObstacles(obstacles.Obstacles.Obstacles);
        var entry = new RouteEntry(srcLocation, srcOrientation, dstLocation, dstOrientation);
        return Route(obstacles.Obstacles, entry);
    }

    /// <summary>
    /// Any changed connection not registered as transformed is put back to its original state, so
    /// only deliberately moved connections keep their edits before entries and obstacles are built.
    /// </summary>
    private void PrepareChanges() {
        //remove not transformed connections
        var connectionOps = editHandler.GetChanges<Connection>(chg => !transformedObjects.Contains(chg.Id));
        foreach (var allPin in connectionOps) {
            editHandler.RestoreOriginal(allPin.Id);
        }
    }

    public void Route() {
        var stopwatch = Stopwatch.StartNew();
        //before create obstacles, at first we have to prepare changes
        PrepareChanges();

        //here we add route entries for new path for connections (direct changes to connections after pushing)
        var toRoute = new List<RouteEntry>();
        // Connections moved as a whole: each original junction whose pin belongs to an object that
        // stayed in place has been left behind and needs a wire back to the moved connection.
        var connectionChanges = editHandler.GetChanges<Connection>(chg => chg.IsUpdated && transformedObjects.Contains(chg.Id));
        foreach (var chg in connectionChanges) {
            var org = chg.OrgObject;
            var obj = chg.NewObject;


            foreach (var junction in org.GetJunctions()) {
                // Pins of transformed owners moved together with the connection and need no new
                // wire.
                if (editHandler.GetObjectR(junction.PinId) is not PinBase pin || transformedObjects.Contains(pin.OwnerObject.Id)) {
                    continue;
                }

                // The pin is detached, then a route is planned from it to the same junction's new
                // position; if the moved connection no longer has that junction there is nothing
                // to aim at.
                obj.DisconnectPin(pin.Id);
                var endJunction = obj.GetJunction(junction.Id);
                if (endJunction == null) {
                    continue;
                }

                // The destination orientation is fixed to Right, and the pin id is carried so the
                // pin is reconnected once the path is spliced in.
                var entry = new RouteEntry(pin.Location, pin.Orientation.Convert(), obj, endJunction.Location, Orientations.Right,
                    new List<Layer2Id>(new[] {
                        pin.Id
                    }), new List<Layer2Id>());
                toRoute.Add(entry);
            }
        }

        //in this place we provide collecting from pin changes, which additionally change connection location etc. 
        var pinChanges = editHandler.GetChanges<PartBase>(chg => !chg.IsDeleted);
        foreach (var pinSet in pinChanges) {
            foreach (var pin in pinSet.NewObject.GetPinsBase().Where(pin => pin.HasConnection())) {
                var orgPin = pinSet.OrgObject.GetObject(pin.Id) as PinBase;

                // Connections registered as transformed were already handled by the loop above.
                if (transformedObjects.Contains(pin.GetConnectionId())) {
                    continue;
                }

                var orgConnection = editHandler.GetObjectOriginal(pin.GetConnectionId()) as Connection;
                var connection = editHandler.GetObject(pin.GetConnectionId()) as Connection;

                // The end point defaults to the pin's original location, entered from the side
                // opposite the pin's orientation; FindEndRouteLocation may move it along the old
                // wire.
                var (point, orientation, data, list, conn) =
                        FindEndRouteLocation(orgConnection, connection, orgPin.Location, pin.Orientation.Opposite().Convert(), pin);
                // An empty placeholder connection is replaced here by a concrete one so the route
                // has something to build into.
                connection = PrepareConnection(conn, data, pinSet.OrgObject);

                var entry = new RouteEntry(pin.Location, pin.Orientation.Convert(), connection, point, orientation, data, list);
                toRoute.Add(entry);
            }
        }

        Logger.Info("Route process: {0} ms", stopwatch.ElapsedMilliseconds);


        // Obstacles are built only after every entry is collected, because PrepareChanges,
        // FindEndRouteLocation and PrepareConnection alter the pending changes.
        var obstacles = new ObstacleBuilder().Build((SchematicData)canvas, editHandler.GetChanges());
        RouterUtils.PrintObstacles(obstacles.Obstacles.Obstacles);

        // Shared across all entries so a label or directive attached to several routed connections
        // is removed only once.
        var managedObstacleObjects = new HashSet<Layer2Id>();

        //in this place we remove connection's labels and additional objects (directive etc.) from obstacles
        foreach (var route in toRoute) {
            RemoveFromObstaclesObjects(obstacles, route.Connection, managedObstacleObjects);
        }

        OrderBySource(toRoute);

        foreach (var entry in toRoute) {
            var points = Route(obstacles.Obstacles, entry);
            BuildConnection(entry.Connection, points);

            // Distinct keeps a pin listed twice from being connected twice.
            foreach (var id in entry.ConnectedPins.Distinct()) {
                var pin = editHandler.GetObjectR(id) as PinBase;
                entry.Connection.ConnectPin(pin.Location, id, 0);
            }

            // Labels and directives of the connection are moved to the nearest point on the new
            // wire, measured from where they stood originally.
            foreach (var id in entry.ConnectedObjects) {
                if (editHandler.GetObjectOriginal(id) is not SchematicObject orgObj) {
                    continue;
                }

                var location = FindBestLocationForConnectionObject(entry.Connection, orgObj.Location);
                if (location == null) {
                    continue;
                }

                if (editHandler.GetObject(id) is SchematicObject obj) {
                    obj.Location = location.Value;
                }
            }

            // The finished connection becomes an obstacle, so entries routed later avoid it or pay
            // to cross it.
            obstacles.Add(entry.Connection);
        }
    }

    /// <summary>
    /// Chooses the segment closest to srcPoint, the first found winning ties, and projects the
    /// point onto it; outside the segment's span the nearer-side endpoint coordinate is used.
    /// Example: segment (0,10)-(20,10) with point (5,3) gives (5,10); point (30,3) gives (20,10).
    /// Returns null when the connection has no segments.
    /// </summary>
    private Point? FindBestLocationForConnectionObject(Connection connection, Point srcPoint) {
        var minDist = double.MaxValue;
        Segment best = null;
        foreach (var seg in connection.GetSegments(false)) {
            var (srcPnt, dstPnt) = seg.GetPoints();
            var dist = GeometryUtils.PointToLineDist(srcPoint.X, srcPoint.Y, srcPnt.X, srcPnt.Y, dstPnt.X, dstPnt.Y);
            if (dist < minDist) {
                best = seg;
                minDist = dist;
            }
        }

        if (best != null) {
            var (srcPnt, dstPnt) = best.GetPoints();
            if (best.IsHorizontal()) {
                if (srcPnt.X <= srcPoint.X && srcPoint.X <= dstPnt.X) {
                    return new Point(srcPoint.X, srcPnt.Y);
                }

                return new Point(srcPnt.X > srcPoint.X ? srcPnt.X : dstPnt.X, srcPnt.Y);
            }

            if (srcPnt.Y <= srcPoint.Y && srcPoint.Y <= dstPnt.Y) {
                return new Point(srcPnt.X, srcPoint.Y);
            }

            return new Point(srcPnt.X, srcPnt.Y > srcPoint.Y ? srcPnt.Y : dstPnt.Y);
        }

        return null;
    }

    /// <summary>
    ///     Remove objects connected to route entries from obstacle collection, we don't have to take them under consideration
    /// </summary>
    private void RemoveFromObstaclesObjects(SchematicObstacle obstacles, Connection connection, HashSet<Layer2Id> managedObstacleObjects) {
        // Each id is handled once, since managedObstacleObjects.Add returns false on a repeat.
        foreach (var connectedLabel in connection.GetNetLabelsIds()) {
            if (!managedObstacleObjects.Add(connectedLabel)) {
                continue;
            }

            if (editHandler.GetObjectR(connectedLabel) is NetLabel label) {
                obstacles.Remove(label);
            }
        }

        foreach (var directive in connection.GetDirectiveObjectsIds()) {
            if (!managedObstacleObjects.Add(directive)) {
                continue;
            }

            if (editHandler.GetObjectR(directive) is DirectiveObject d) {
                obstacles.Remove(d);
            }
        }
    }

    public void RegisterTransformedObject(Layer2Id id) {
        transformedObjects.Add(id);
    }


    /// <summary>
    /// The search runs on grid-snapped endpoints whenever either end lies off grid; afterwards the
    /// exact endpoints are put back at the path's ends when those ends match the snapped points, so
    /// the wire still meets the real pin.
    /// </summary>
    private List<Point> Route(ObstacleCollection obstacles, RouteEntry entry) {
        var srcLocation = entry.SrcLocation;
        var destLocation = entry.DestLocation;


        var stopwatch = Stopwatch.StartNew();
        var srcSnapped = srcLocation;
        var destSnapped = destLocation;

        Logger.Warn("Route {0}({1}) -> {2}({3})", srcLocation, entry.SrcOrientation, destLocation, entry.DestOrientation);
        if (srcSnapped != srcSnapped.SnapToGrid(canvas.Grid) || destSnapped != destSnapped.SnapToGrid(canvas.Grid)) {
            Logger.Warn("Points out of grid");
            srcSnapped = srcLocation.SnapToGrid(canvas.Grid);
            destSnapped = destLocation.SnapToGrid(canvas.Grid);
        }

        var _ = new RouterPathSearch(canvas, obstacles);

        var routePath = _.Find(
            srcSnapped, entry.SrcOrientation, destSnapped, entry.DestOrientation);

        var points = routePath.Points;

        Logger.Warn("      score:{0}, {1}", routePath.Score, string.Join(", ", points));

        // An empty list is returned unchanged, and BuildConnection then leaves the connection as
        // it is.
        if (points.Count != 0) {
            if (points[0] == srcSnapped) {
                points[0] = srcLocation;
            }

            if (points[points.Count - 1] == destSnapped) {
                points[points.Count - 1] = destLocation;
            }
        }

        Logger.Info("Route path time: {0} ms", stopwatch.ElapsedMilliseconds);
        return points;
    }

   
    /// <summary>
    /// With no junctions the connection takes the whole path; otherwise the path's last point must
    /// equal its first or last junction. Points [A,B,C] with junctions [C,D] become A,B,C,D, and
    /// with junctions [D,C] the prefix is appended reversed, giving D,C,B,A. The shared point is
    /// left out of the inserted part so it is not duplicated.
    /// </summary>
    private void BuildConnection(Connection connection, List<Point> points) {
        if (points.Count == 0) {
            return;
        }
        Logger.Info("Connection before build: {0}", string.Join(", ", connection.GetPath().Select(j => j.Location)));
        
        var junctions = connection.GetJunctions();
        if (junctions.Count == 0) {
            connection.SetPath(points);
        }
        else if (junctions[0].Location == points.Last()) {
            connection.InsertPath(0, points.TakeAllButLast());
        }
        else if (junctions.Last().Location == points.Last()) {
            connection.InsertPath(junctions.Count, points.TakeAllButLast().Reverse());
        }
        else {
            Logger.Fatal("???");
        }
        Logger.Info("Connection after build: {0}", string.Join(", ", connection.GetPath().Select(j => j.Location)));
    }

    /// <summary>
    /// Non-empty connections pass through. An empty placeholder adds its connected pin ids to the
    /// caller's connectedPins list and is replaced by a concrete net, bus or signal harness with
    /// the same id, registered in the original part's document.
    /// </summary>
    private Connection PrepareConnection(Connection connection, List<Layer2Id> connectedPins, PartBase orgPart) {
        if (connection is not IConnectionEmpty) {
            return connection;
        }
        connectedPins.AddRange(connection.GetConnectedPinsIds());
        var doc = ((ISchDataObject)orgPart.SchData).GetDocumentOwner() as ISchDocument;
        return connection switch {
            NetEmpty => CreateConnection(connection.Id, Rt_Schematic.TObjectId._OBJECT_NET, doc),
            BusEmpty => CreateConnection(connection.Id, Rt_Schematic.TObjectId._OBJECT_BUS, doc),
            SignalHarnessEmpty => CreateConnection(connection.Id, Rt_Schematic.TObjectId._OBJECT_SIGNAL_HARNESS, doc),
            _ => null
        };
    }

    /// <summary>
    /// Maps a connection to its object kind; any other type is treated as a net.
    /// </summary>
    private Rt_Schematic.TObjectId GetConnectionObjectId(Connection connection) {
        return connection switch {
            Net => Rt_Schematic.TObjectId._OBJECT_NET,
            Bus => Rt_Schematic.TObjectId._OBJECT_BUS,
            SignalHarness => Rt_Schematic.TObjectId._OBJECT_SIGNAL_HARNESS,
            _ => Rt_Schematic.TObjectId._OBJECT_NET
        };
    }


    /// <summary>
    /// Builds the connection with the given id, then creates a matching engine object that gets the
    /// same unique id and supplies the data object behind the connection. A robot manager is
    /// notified only if one is registered, and document registration is skipped when document is
    /// null. Unknown types return null before anything is added to the edit handler.
    /// </summary>
    private Connection CreateConnection(Layer2Id id, Rt_Schematic.TObjectId type, ISchDocument document) {
        Connection connection;
        switch (type) {
            case Rt_Schematic.TObjectId._OBJECT_NET:
                connection = new Net(id);
                break;
            case Rt_Schematic.TObjectId._OBJECT_BUS:
                connection = new Bus(id);
                break;
            case Rt_Schematic.TObjectId._OBJECT_SIGNAL_HARNESS:
                connection = new SignalHarness(id);
                break;
            default:
                return null;
        }

        if (DataModel.EngineObjects.BaseObjects.ObjectsFactory.Instance.CreateObjectById(type) is IGraphicalObject l1connection) {
            Logger.Info("Create new L1 connection {0}: {1}", type, connection.GetUniqueId());
            l1connection.SetState_UniqueId(connection.GetUniqueId());
            var model = ((l1connection as DataModel.EngineObjects.Interfaces.IDataObjectOwner)?.GetDataObject() as ISchDataGraphicalObject);
            connection.SetSchData(model);
            IoCProvider.ResolveOptional<IRobotManager>()
                    ?.SendMessage(l1connection, Rt_Schematic.Consts.c_BroadCast, (ushort)6, Rt_Schematic.Consts.c_NoEventData);
            document?.I_RegisterInDocument(l1connection);
        }

        editHandler.AddOrUpdateObject(connection);
        return connection;
    }

    /// <summary>
    /// Decides where the route from a moved pin should end by walking the old wire from the pin
    /// location until another pin, a junction shared with a different connection, or the last
    /// junction. Junctions passed are removed so the new route replaces them; the returned lists
    /// hold pin ids to reconnect and label or directive ids to reposition.
    /// </summary>
    private (Point location, Orientations orientation, List<Layer2Id> pins, List<Layer2Id> other, Connection connection ) FindEndRouteLocation(
            Connection connectionOrg, Connection connection, Point location, Orientations orientation, PinBase pin) {
        var junctions = new List<Layer2Id>() {
            pin.Id
        };

        // A connection that did not exist originally is cleared and routed straight to the
        // fallback location.
        if (connectionOrg == null) {
            connection.Clear();
            return (location, orientation, junctions, new List<Layer2Id>(), connection);
        }

        // A connection that was empty originally but is not now has its pins collected for
        // reconnection before it is cleared.
        if (connectionOrg is IConnectionEmpty && connection is not IConnectionEmpty) {
            junctions.AddRange(connection.GetConnectedPinsIds());
            connection.Clear();
            return (location, orientation, junctions, new List<Layer2Id>(), connection);
        }

        var canvas = (SchematicData)this.canvas;

        var link = canvas.GetConnectionLink(connection.Id);
        var path = connection.GetPath(location).ToList();
        var index = 0;
        for (; index < path.Count; index++) {
            var j = path[index];
            location = j.Location;
            if (j.HasPin()) {
                if (editHandler.GetObjectR(j.PinId) is PinBase p) {
                    orientation = p.Orientation.Convert();
                }

                // A pin other than the moved one ends the walk, and its id joins the list so it is
                // reconnected.
                if (pin.Id != j.PinId) {
                    junctions.Add(j.PinId);
                    break;
                }
            }

            if (index == path.Count - 1) {
                break;
            }

            // A junction of another connection at this spot is a branch point, so the walk stops
            // there and the shared wire stays intact.
            if (link.GetJunctions(canvas).Any(j => j.Location == location && j.OwnerObject.Id != connection.Id)) {
                break;
            }

            // Points from the next junction back to the current one, giving the direction the
            // route must arrive from.
            orientation = RouterUtils.GetOrientation(path[index + 1].Location, j.Location);
        }

        // Reaching the last junction means the whole old path is replaced, so index is bumped to
        // remove that junction too. Example: with 3 junctions the walk ends at 2, index becomes 3
        // and all three are removed.
        if (index == path.Count - 1) {
            index++;
        }

        for (var i = 0; i < index; i++) {
            connection.RemoveJunction(path[i].Id);
        }

        var other = new List<Layer2Id>();
        // Stopping on the first junction removes nothing, so the moved pin is detached and given a
        // fresh connection of the same kind instead of sharing the old wire.
        if (index == 0) {
            if (connection is not IConnectionEmpty) {
                pin.Disconnect();

                var doc = ((ISchDataObject)pin.OwnerObject.SchData).GetDocumentOwner() as ISchDocument;
                connection = CreateConnection(editHandler.IdGenerator.GenerateId(), GetConnectionObjectId(connection), doc);
                pin.ConnectConnection(connection.Id);
            }
        }
        else {
            // Labels and directives are collected so they can be placed again on the rebuilt wire.
            other.AddRange(connection.GetNetLabelsIds());
            other.AddRange(connection.GetDirectiveObjectsIds());
        }

        return (location, orientation, junctions, other, connection);
    }
}
