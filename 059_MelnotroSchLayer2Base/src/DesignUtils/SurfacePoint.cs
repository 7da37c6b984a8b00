using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Layer2Base.DesignUtils
{
    /// <summary>
    /// A single-point entry for the quadtree, with bounds that collapse to the point itself.
    /// </summary>
    public class SurfacePoint : ISurfaceObject, System.IEquatable<SurfacePoint>
    {
        public Layer2Id ObjId { get; }

        public Point Point { get; }

        // Sub object Id. Used for collection which is returned by GetObjects. refer to the usages
        public Layer2Id SubObjId { get; }

        public SurfacePoint(Layer2Id objId, Point point, Layer2Id subObjId)
        {
            ObjId = objId;
            Point = point;
            this.SubObjId = subObjId;
        }

        public Point Min => Point;

        public Point Max => Point;

        public bool Intersect(Point point)
        {
            return Point.Equals(point);
        }

        public bool Intersect(Box2 box)
        {
            return box.Intersect(Point);
        }

        /// <summary>
        /// Matches by ObjId, Point and SubObjId, so removal takes only this point of the object. A
        /// null argument throws.
        /// </summary>
        public bool Equals(SurfacePoint other)
        {
            // ReSharper disable once PossibleNullReferenceException
            return ObjId.Equals(other.ObjId) && Point.Equals(other.Point) && SubObjId.Equals(other.SubObjId);
        }

        public override string ToString()
        {
            return ObjId.ToString();
        }
    }
}
