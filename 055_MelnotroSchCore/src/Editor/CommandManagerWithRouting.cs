/*
 * Routes schematic connections on top of the base command manager, building a fresh Router over
 * the current schematic data and change handler whenever a route is needed. The public
 * CreateRouteConnection overloads work out a start and end orientation from nearby pins or a
 * previous point, then hand off to one private overload that does the routing. UpdateSchData
 * re-routes before the base update runs, covering every object id plus the connections last passed
 * to ProcessFullyConnected. StoreChanges and RevertChanges empty that set again.
 */
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Router;
using Melnotro.Sch.DataModel.Editor;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Rt_Schematic;
using rt_basic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Core.Editor;

public class CommandManagerWithRouting : SchCommandManager
{
    /// <summary>
    /// Holds the very set passed to ProcessFullyConnected rather than a copy, so the Clear calls
    /// below also empty the caller's set.
    /// </summary>
    private HashSet<Layer2Id> fullyConnectedConnections { get; set; } = new HashSet<Layer2Id>();

    public CommandManagerWithRouting(SchematicBuilder schematicBuilder, SchDataModelUpdater dataModelUpdater, bool modifyConnectivityState = false)
        : base(schematicBuilder, dataModelUpdater, modifyConnectivityState)
    {
    }

    /// <summary>
    /// Logs the request and builds a new Router from the current schematic data and ChangeHandler,
    /// so no router state carries over between calls.
    /// </summary>
    private List<Point> CreateRouteConnection(Point start, Orientations srcOrientations, Point end, Orientations dstOrientations, TObjectId connectionType)
    {
        Logger.Info("Command Create Connection ({0}, {1}) {2} -> ({3}, {4}) {5}, {6}", start.X, start.Y, srcOrientations, end.X, end.Y, dstOrientations, connectionType);
        var router = new Router.Router(GetSchematicData(), ChangeHandler);
        return router.CreateRoute(start, srcOrientations, end, dstOrientations, connectionType);
    }

    public List<Point> CreateRouteConnection(TLocation start, TLocation end, TObjectId connectionType, TLocation prevPoint)
    {
        // Takes the bits RouterUtils.GetOrientation returns for start relative to prevPoint,
        // complements them and masks with Any, leaving every allowed direction except those.
        Orientations startOrientation = (Orientations)(~(int)RouterUtils.GetOrientation(start.ToPoint(), prevPoint.ToPoint()) & (int)Orientations.Any);
        var endPin = FindObject<Design.PinBase>(end.ToPoint());
        // The end uses the opposite of the pin's orientation, or Any if no pin sits at that point.
        Orientations endOrientation = endPin != null ? GeometryUtils.Opposite(endPin.Orientation).Convert() : Orientations.Any;
        return CreateRouteConnection(start.ToPoint(), startOrientation, end.ToPoint(), endOrientation, connectionType);
    }

    public List<Point> CreateRouteConnection(TLocation start, TLocation end, TObjectId connectionType)
    {
        // Unlike the end, the start keeps the pin's own orientation without flipping it, and falls
        // back to Any when no pin is found.
        Orientations startOrientation = FindObject<Design.PinBase>(start.ToPoint())?.Orientation.Convert() ?? Orientations.Any;
        var endPin = FindObject<Design.PinBase>(end.ToPoint());
        Orientations endOrientation = endPin != null ? GeometryUtils.Opposite(endPin.Orientation).Convert() : Orientations.Any;
        return CreateRouteConnection(start.ToPoint(), startOrientation, end.ToPoint(), endOrientation, connectionType);
    }

    protected override void ProcessFullyConnected(Func<Layer2Id, Layer2Id, Command> commandFunc, HashSet<Layer2Id> fullyConnectedConnections, EditorActionType actionType)
    {
        // Keeps the set so the next UpdateSchData can register these connections with the router.
        this.fullyConnectedConnections = fullyConnectedConnections;
        base.ProcessFullyConnected(commandFunc, fullyConnectedConnections, actionType);
    }

    public override void UpdateSchData()
    {
        // With no recorded changes this returns before base.UpdateSchData as well, so nothing is
        // routed or updated.
        if (!ChangeHandler.GetChanges().Any())
            return;

        var router = new Router.Router(GetSchematicData(), ChangeHandler);
        foreach (var id in GetObjectIds())
        {
            router.RegisterTransformedObject(id);
        }
        foreach (var id in fullyConnectedConnections)
        {
            router.RegisterTransformedObject(id);
        }
        // Routing runs before the base update, so the base sees the routed geometry.
        router.Route();
        base.UpdateSchData();
    }

    public override void StoreChanges()
    {
        base.StoreChanges();
        // Clearing happens after the base commit, so the next edit cycle starts with no
        // carried-over connections.
        fullyConnectedConnections.Clear();
    }

    public override void RevertChanges()
    {
        base.RevertChanges();
        fullyConnectedConnections.Clear();
    }
}
