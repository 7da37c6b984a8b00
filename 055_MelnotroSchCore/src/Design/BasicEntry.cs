/*
 * Models an entry pin on an edge of an EntryContainer, holding its position twice: as an absolute
 * Location and as DistanceFromTop, an offset along its side. SetSchData and UpdateFromSchData load
 * both from the backing ISchDataBasicEntry, and UpdateSchData writes them back.
 * SetDistanceFromTop, Rotate, Mirror and AlignToGrid each change one form and adjust the other so
 * the two stay consistent.
 */
using rt_basic;
using Rt_Schematic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design;

public abstract class BasicEntry : PinBase, IHasSchData
{
    public abstract bool IsHarnessTypeDefined();

    /// <summary>
    /// Null until SetSchData gets an ISchDataBasicEntry or the copy constructor shares another
    /// entry's object, and UpdateSchData needs it to be set.
    /// </summary>
    public ISchDataBasicEntry SchData { get; private set; }

    public new EntryContainer? OwnerObject => base.OwnerObject as EntryContainer;

    public int DistanceFromTop { get; set; }

    protected BasicEntry(Layer2Id id) : base(id)
    {
    }

    protected BasicEntry(Layer2Id id, Layer2Id connectionId) : base(id, connectionId)
    {
    }

    protected BasicEntry(BasicEntry basicEntry) : base(basicEntry)
    {
        SchData = basicEntry.SchData;
        DistanceFromTop = basicEntry.DistanceFromTop;
    }

    public void SetSchData(ISchDataGraphicalObject schData)
    {
        // Other data types are ignored and leave all state unchanged; a null name becomes an empty
        // Designator.
        if (schData is ISchDataBasicEntry schDataBasicEntry)
        {
            SchData = schDataBasicEntry;
            Location = SchData.GetLocation().ToPoint();
            Designator = SchData.GetName() ?? string.Empty;
            Orientation = SchData.GetSide();
            DistanceFromTop = SchData.GetDistanceFromTop();
        }
    }

    public override ISchDataGraphicalObject GetSchData()
    {
        return SchData;
    }

    public void UpdateFromSchData(ISchDataBasicEntry basicEntry)
    {
        Location = basicEntry.GetLocation().ToPoint();
        Orientation = basicEntry.GetSide();
        DistanceFromTop = basicEntry.GetDistanceFromTop();
    }

    public void UpdateSchData()
    {
        SchData.SetLocation(Location.ToLocation());
        SchData.SetSide(Orientation);
        SchData.SetDistanceFromTop(DistanceFromTop);
    }

    /// <summary>
    /// Left and right sides measure the offset downward along Y, so changing it from 10 to 30 moves
    /// the entry by (0, -20); top and bottom sides measure along X, so the same change moves it by
    /// (20, 0).
    /// </summary>
    public void SetDistanceFromTop(int newDistance)
    {
        var distanceDelta = newDistance - DistanceFromTop;
        DistanceFromTop = newDistance;

        if (Orientation.IsHorizontal())
        {
            Location = Location.MoveBy(0, -distanceDelta);
        }
        else
        {
            Location = Location.MoveBy(distanceDelta, 0);
        }
    }

    public void SetLocationFromSideAndDistanceFromTop(EntryContainer? owner)
    {
        // A null owner falls back to OwnerObject, which must then exist, and right and bottom
        // sides also need the owner's SchData to be an ISchDataRectangularGroup. Example: an owner
        // at (100, 200) with XSize 50, and an offset of 30 on the right side, gives (150, 170).
        owner ??= OwnerObject!;

        var entryLocation = Location.ToLocation();
        var parentObjectLocation = owner.Location;
        if (Orientation.IsHorizontal())
        {
            entryLocation.Y = parentObjectLocation.Y - DistanceFromTop;
            entryLocation.X = Orientation == TLeftRightSide.TLeftRightSide_Left
                ? parentObjectLocation.X
                : parentObjectLocation.X + (owner.SchData as ISchDataRectangularGroup)!.GetXSize();
        }
        else
        {
            entryLocation.X = parentObjectLocation.X + DistanceFromTop;
            entryLocation.Y = Orientation == TLeftRightSide.TLeftRightSide_Top
                ? parentObjectLocation.Y
                : parentObjectLocation.Y - (owner.SchData as ISchDataRectangularGroup)!.GetYSize();
        }

        Location = entryLocation.ToPoint();
    }

    public override void Rotate(Point centerPoint, TRotationBy90 rotation)
    {
        // Captured first because RotateEntry derives the new offset from the side before rotation
        // and from the owner's Width and Height.
        var oldOrientation = Orientation;
        base.Rotate(centerPoint, rotation);

        DistanceFromTop = GeometryUtils.RotateEntry(oldOrientation, DistanceFromTop, rotation, OwnerObject!.Width, OwnerObject.Height).Item2;
    }

    public override void Mirror(Point axis)
    {
        base.Mirror(axis);

        // Only top and bottom entries reflect their offset across the owner's width, so a width of
        // 80 and an offset of 20 gives 60.
        if (Orientation.IsVertical())
        {
            DistanceFromTop = OwnerObject!.Width - DistanceFromTop;
        }
    }

    public override void AlignToGrid(int gridSize)
    {
        if (gridSize <= 0)
        {
            throw new System.ArgumentException("Invalid grid size");
        }

        // A grid of 1 leaves the entry unchanged.
        if (gridSize < 2)
        {
            return;
        }

        var newX = Location.X;
        var newY = Location.Y;
        // Only the coordinate along the side is snapped, and the offset follows it: if Y snaps
        // from 23 to 20 the offset grows by 3, and if X snaps from 23 to 20 it shrinks by 3.
        if (Orientation.IsHorizontal())
        {
            var newYSnapped = Base.GeomUtils.SnapToGrid(newY, gridSize);
            DistanceFromTop += newY - newYSnapped;
            newY = newYSnapped;
        }
        else
        {
            var newXSnapped = Base.GeomUtils.SnapToGrid(newX, gridSize);
            DistanceFromTop += newXSnapped - newX;
            newX = newXSnapped;
        }

        Location = new Melnotro.Sch.Layer2Base.Design.Geometry.Point(newX, newY);
    }
}
