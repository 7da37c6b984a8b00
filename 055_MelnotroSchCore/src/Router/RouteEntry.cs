using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Router
{
    /// <summary>
    /// One route to find: from a source point leaving in one direction to a destination point
    /// entered from another, with the connection that gets the path and the pins and objects
    /// attached to it afterwards.
    /// </summary>
    public class RouteEntry
    {
        public Point SrcLocation { get; }

        public Orientations SrcOrientation { get; }

        public Point DestLocation { get; }

        public Orientations DestOrientation { get; }

        public Connection Connection { get; }

        public List<Layer2Id> ConnectedPins { get; }

        public List<Layer2Id> ConnectedObjects { get; }

        public RouteEntry(Point srcLocation, Orientations srcOrientation, Point destLocation, Orientations destOrientation)
            : this(srcLocation, srcOrientation, null, destLocation, destOrientation, new List<Layer2Id>(), new List<Layer2Id>())
        {
        }

        public RouteEntry(Point srcLocation, Orientations srcOrientation, Connection connection, Point destLocation,
            Orientations destOrientation, List<Layer2Id> connectedPins, List<Layer2Id> connectedObjects)
        {
            SrcLocation = srcLocation;
            SrcOrientation = srcOrientation;
            Connection = connection;
            DestLocation = destLocation;
            DestOrientation = destOrientation;
            ConnectedPins = connectedPins;
            ConnectedObjects = connectedObjects;
        }

        /// <summary>
        /// The destination lies left of the source.
        /// </summary>
        public bool RouteLeft() => DestLocation.X < SrcLocation.X;

        /// <summary>
        /// The destination lies below the source.
        /// </summary>
        public bool RouteBottom() => DestLocation.Y < SrcLocation.Y;
    }
}
