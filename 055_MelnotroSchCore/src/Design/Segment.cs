/*
 * A connection segment defined by two junctions instead of stored points, so its endpoints always
 * follow the junctions' current locations. It answers orientation, angle, containment and
 * polygon-inclusion questions, and it finds the junction at the far end either by id or by
 * location. Its owning connection is the first junction's owner cast to Connection.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Utils;
using System.Diagnostics;


namespace Melnotro.Sch.Core.Design;

[DebuggerDisplay("{GetPoint1(),nq}-{GetPoint2(),nq}")]
public class Segment : ISection
{
    private readonly Junction junction1;
    private readonly Junction junction2;

    public Segment(Junction junction1, Junction junction2)
    {
        this.junction1 = junction1;
        this.junction2 = junction2;
    }

    public Junction GetJunction1() => junction1;

    public Point GetPoint1() => junction1.Location;

    public Junction GetJunction2() => junction2;

    public Point GetPoint2() => junction2.Location;

    public (Point, Point) GetPoints()
    {
        var p1 = GetPoint1();
        var p2 = GetPoint2();

        // Orders the endpoints by Point.CompareTo, so both junction orders yield the same pair; on
        // equal points the second point comes first.
        return p1.CompareTo(p2) < 0 ? (p1, p2) : (p2, p1);
    }

    /// <summary>
    /// Null when the first junction's owner is not a Connection.
    /// </summary>
    public Connection OwnerObject => junction1.OwnerObject as Connection;

    public AngleType AngleType => GetPoint1().GetAngleType(GetPoint2());

    public double Angle => GetPoint1().GetAngle(GetPoint2());

    /// <summary>
    /// Builds a new two-element list on every call.
    /// </summary>
    public IReadOnlyList<Junction> GetJunctions() => new List<Junction> { junction1, junction2 };


    public bool IsVertical() => junction1.Location.X == junction2.Location.X;

    public bool IsHorizontal() => junction1.Location.Y == junction2.Location.Y;

    /// <summary>
    /// A zero-length segment has both junctions at the same location.
    /// </summary>
    public bool IsEmpty() => junction1.Location == junction2.Location;

    public bool Contains(Point pointToCheck, int proximityDelta = 0) =>
        MathematicalOperations.IsPointBetweenTwoOthers(pointToCheck, junction1.Location, junction2.Location, proximityDelta);

    public bool IsSegmentPartOfPolygon(IReadOnlyList<ISection> polygonSections, Box2 polygonBoundingBox) =>
        MathematicalOperations.IsTwoPointLineInsidePolygon(junction1.Location, junction2.Location, polygonSections,
                polygonBoundingBox);

    /// <summary>
    /// Matches by id, so any junction whose id differs from junction1's, even one outside this
    /// segment, gets junction1 back.
    /// </summary>
    public Junction GetOtherJunction(Junction junction) => junction.Id == junction1.Id ? junction2 : junction1;

    /// <summary>
    /// Matches by location: a junction not at junction1's spot yields junction1, and on a
    /// zero-length segment the result is always junction2.
    /// </summary>
    public Junction GetOtherJunctionByLocation(Junction junction) =>
        junction.Location != junction1.Location ? junction1 : junction2;

    /// <summary>
    /// Falls back to junction2 when the location matches neither end, so call HasJunction first
    /// when that difference matters.
    /// </summary>
    public Junction GetJunction(Point location) => junction1.Location == location ? junction1 : junction2;

    public bool HasJunction(Point location) => junction1.Location == location || junction2.Location == location;
}
