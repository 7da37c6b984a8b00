/*
 * Index entry for a line section owned by an object, with optional sub-ids for its two ends. Its
 * bounding box, built from the endpoints in sorted order, drives quadtree placement and the
 * Intersect tests. Contains does the exact on-line check with a tolerance through
 * MathematicalOperations. Equality covers the owner id and both endpoints in their stored order,
 * not the sub-ids.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Sch.Layer2Base.DesignUtils
{
    public class SurfaceSection : ISurfaceObject, ISection, System.IEquatable<SurfaceSection>
    {
        /// <summary>
        /// The box keeps min and max sorted, while P1 and P2 keep the caller's order, which
        /// GetPoint1, GetPoint2 and Equals rely on.
        /// </summary>
        private readonly Box2 box;

        public Layer2Id ObjId { get; }

        public Point P1 { get; }

        public Point P2 { get; }

        public Layer2Id SubObj1Id { get; }

        public Layer2Id SubObj2Id { get; }

        public SurfaceSection(Layer2Id objId, Point p1, Point p2, Layer2Id subObj1Id, Layer2Id subObj2Id)
        {
            ObjId = objId;
            box = new Box2(p1, p2);
            this.P1 = p1;
            this.P2 = p2;
            this.SubObj1Id = subObj1Id;
            this.SubObj2Id = subObj2Id;
        }

        public Point Min => box.Min;

        public Point Max => box.Max;

        public bool Intersect(Point point)
        {
            // This is a bounding-box test that counts edges, so a point off a diagonal section but
            // inside its box still passes; GetSections then applies the exact test.
            return box.Intersect(point);
        }

        public bool Intersect(Box2 box)
        {
            return this.box.Intersect(box);
        }

        /// <summary>
        /// Matches by ObjId and both endpoints, so removal takes only this section of the object.
        /// </summary>
        public bool Equals(SurfaceSection other)
        {
            // ReSharper disable once PossibleNullReferenceException
            return ObjId.Equals(other.ObjId) && P1.Equals(other.P1) && P2.Equals(other.P2);
        }

        public override string ToString()
        {
            return ObjId.ToString();
        }

        public Point GetPoint1()
        {
            return this.P1;
        }

        public Point GetPoint2()
        {
            return this.P2;
        }

        public bool Contains(Point pointToCheck, int proximityDelta = 0)
        {
            return MathematicalOperations.IsPointBetweenTwoOthers(pointToCheck, this.P1, this.P2, proximityDelta);
        }
    }
}
