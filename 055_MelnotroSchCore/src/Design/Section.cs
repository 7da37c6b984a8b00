/*
 * A line section that stores its own two endpoints, tests whether a point lies on it, and moves,
 * rotates or mirrors both endpoints together.
 */
using System.Diagnostics;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Utils;
using static Melnotro.Sch.Core.Utils.CommandUtils;


namespace Melnotro.Sch.Core.Design;

[DebuggerDisplay("{point[0],nq}-{point[1],nq}")]
public class Section : CoreObject, ISection
{
    private Point point1;
    private Point point2;

    public Section(Layer2Id id) : base(id)
    {

    }

    public Section(Layer2Id id, Point point1, Point point2) : base(id)
    {
        this.point1 = point1;
        this.point2 = point2;
    }

    public Section(Section section) : base(section)
    {
        point1 = section.point1;
        point2 = section.point2;
    }

    public Point GetPoint1() => point1;

    public Point GetPoint2() => point2;

    /// <summary>
    /// True when the point lies between the two endpoints, allowing a tolerance of proximityDelta
    /// as the shared geometry helper applies it.
    /// </summary>
    public bool Contains(Point pointToCheck, int proximityDelta = 0) =>
        MathematicalOperations.IsPointBetweenTwoOthers(pointToCheck, point1, point2, proximityDelta);

    public void MoveBy(int dx, int dy)
    {
        // A zero offset returns early and leaves both points unchanged.
        if (dx == 0 && dy == 0)
        {
            return;
        }

        point1 = point1.MoveBy(dx, dy);
        point2 = point2.MoveBy(dx, dy);
    }

    /// <summary>
    /// Both endpoints turn about the same center by the same quarter-turn step, so the section
    /// keeps its length.
    /// </summary>
    public void Rotate(Point centerPoint, Rt_Schematic.TRotationBy90 rotation)
    {
        point1 = RotatePoint(centerPoint, rotation, point1);
        point2 = RotatePoint(centerPoint, rotation, point2);
    }

    /// <summary>
    /// Each endpoint is mirrored about the same axis point through the shared coordinate helper.
    /// </summary>
    public void Mirror(Point axis)
    {
        point1 = MirrorCoords(axis, point1);
        point2 = MirrorCoords(axis, point2);
    }
}
