/*
 * Implements a bus without segments, made only of junctions: the constructor places one at the
 * given point, and each connected pin gets its own junction. Every path-editing override throws,
 * GetSegments yields nothing, and IsEmpty is always true.
 */
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design;

public class BusEmpty : Bus, IConnectionEmpty
{
    public BusEmpty(Layer2Id id, Point location) : base(id)
    {
        CreateJunction(location);
    }

    public BusEmpty(BusEmpty busEmpty) : base(busEmpty)
    {
    }

    public override IEnumerable<Segment> GetSegments(bool onlyNonEmpty = false)
    {
        return Enumerable.Empty<Segment>();
    }

    public override void InsertPath(int idx, IEnumerable<Point> points)
    {
        throw new InvalidOperationException("BusEmpty can't have any segments.");
    }

    public override void SetPath(IEnumerable<Point> points)
    {
        throw new InvalidOperationException("BusEmpty can't have any segments.");
    }

    public override Junction? SplitSegment(int segmentIdx, Point location)
    {
        throw new InvalidOperationException("BusEmpty can't have any segments.");
    }

    /// <summary>
    /// proximityDelta is ignored, and a new junction is created at the point every time, so
    /// connecting always succeeds.
    /// </summary>
    public override bool ConnectPin(Point point, Layer2Id pinId, int proximityDelta = 0)
    {
        CreateJunction(point).ConnectPin(pinId);
        return true;
    }

    public override bool DisconnectPin(Layer2Id pinId)
    {
        // Stops at the first junction that holds the pin, so each call removes at most one
        // junction and the loop never goes on after a removal.
        foreach (var junction in GetJunctions())
        {
            if (junction.PinId == pinId)
            {
                RemoveJunction(junction.Id);
                return true;
            }
        }
        return false;
    }

    public override bool IsEmpty()
    {
        return true;
    }

    public override void Accept(ISchObjectVisitor visitor)
    {
        visitor.Visit(this);
    }

    /// <summary>
    /// Needs at least one junction to exist.
    /// </summary>
    public Point GetLocation()
    {
        return GetJunctions()[0].Location;
    }
}
