/*
 * Contract for an object exposing Min and Max points and intersection tests against a Point or
 * Box2.
 */
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Layer2Base.DesignUtils
{
#nullable enable
    public interface ISurfaceObject
    {
        Point Min { get; }

        Point Max { get; }

        bool Intersect(Point point);

        bool Intersect(Box2 box);
    }
#nullable disable
}
