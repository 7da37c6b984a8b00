/*
 * Implements a rectangular mask stored as a Box2 whose Min corner is kept equal to Location. Each
 * transform runs the base transform first and then rebuilds the box from the resulting Location.
 */
using Rt_Schematic;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design;

public class CompileMask : SchematicObject, IBoundingBox
{
    public new ISchDataCompileMask SchData => base.SchData as ISchDataCompileMask;

    private Box2 boundingBox;

    public CompileMask(Layer2Id id, Box2 boundingBox) : base(id)
    {
        this.boundingBox = boundingBox;
    }

    public CompileMask(CompileMask compileMask) : base(compileMask)
    {
        boundingBox = compileMask.boundingBox;
    }

    public Box2 BoundingBox()
    {
        return boundingBox;
    }

    public override void Accept(ISchObjectVisitor visitor)
    {
        visitor.Visit(this);
    }

    public override void MoveBy(int dx, int dy)
    {
        base.MoveBy(dx, dy);

        // The size is preserved: a (0, 0)-(40, 20) box whose Location becomes (5, 5) turns into
        // (5, 5)-(45, 25).
        var width = boundingBox.Max.X - boundingBox.Min.X;
        var height = boundingBox.Max.Y - boundingBox.Min.Y;
        var newCorner = Location.MoveBy(width, height);
        boundingBox = new Box2(Location, newCorner);
    }

    public override void Rotate(Point centerPoint, TRotationBy90 rotation)
    {
        base.Rotate(centerPoint, rotation);

        // Only the old Max corner is transformed. UpdateLocation then orders it against Location,
        // because a rotation or a mirror can swap which corner is smaller.
        var newCorner = CommandUtils.RotatePoint(centerPoint, rotation, boundingBox.Max);
        UpdateLocation(newCorner);
    }

    public override void Mirror(Point axis)
    {
        base.Mirror(axis);

        var newCorner = CommandUtils.MirrorCoords(axis, boundingBox.Max);
        UpdateLocation(newCorner);
    }
    /// <summary>
    /// Example: Location (10, 0) and corner (-10, 20) give Location (-10, 0) and Max (10, 20).
    /// </summary>
    private void UpdateLocation(Point corner)
    {
        var minX = Math.Min(Location.X, corner.X);
        var maxX = Math.Max(Location.X, corner.X);
        var minY = Math.Min(Location.Y, corner.Y);
        var maxY = Math.Max(Location.Y, corner.Y);

        Location = new Point(minX, minY);
        boundingBox = new Box2(Location, new Point(maxX, maxY));
    }
}
