/*
 * Declares routing: a general Route call, computing a point path between two oriented locations
 * for a connection type, and registering transformed object ids.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Router
{
    public interface IRouter
    {
        void Route();
        List<Point> CreateRoute(Point srcLocation, Orientations srcOrientation, Point dstLocation,
            Orientations dstOrientation, Rt_Schematic.TObjectId connectionType);
        void RegisterTransformedObject(Layer2Id id);
    }
}
