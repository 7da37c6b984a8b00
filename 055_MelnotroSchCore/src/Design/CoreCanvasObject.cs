/*
 * Gives canvas objects a location, a quarter-turn orientation and a mirror flag, and edits all
 * three in place. MoveBy shifts Location, Rotate merges the turn into Orientation and turns
 * Location about a centre, Mirror reflects Location about an axis and flips the flag, and
 * AlignToGrid snaps Location. The copy constructor takes all three values from the source object.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    public abstract class CoreCanvasObject : CoreObject, ICanvasObject
    {
        public abstract void Accept(ISchObjectVisitor visitor);
        public virtual Point Location { get; set; }
        public TRotationBy90 Orientation { get; set; }
        public bool IsMirrored { get; set; }

        protected CoreCanvasObject(Layer2Id id) : base(id)
        {
        }

        protected CoreCanvasObject(CoreCanvasObject coreObject) : base(coreObject)
        {
            Location = coreObject.Location;
            Orientation = coreObject.Orientation;
            IsMirrored = coreObject.IsMirrored;
        }

        public virtual void MoveBy(int dx, int dy)
        {
            Location = Location.MoveBy(dx, dy);
        }

        public virtual void Rotate(Point centerPoint, TRotationBy90 rotation)
        {
            // Orientation is merged using the current mirror flag, because the same turn gives a
            // different result on a mirrored object; Location is then rotated about the centre.
            Orientation = CommandUtils.MergeRotations(Orientation, rotation, IsMirrored);
            Location = CommandUtils.RotatePoint(centerPoint, rotation, Location);
        }

        public virtual void Mirror(Point axis)
        {
            Location = CommandUtils.MirrorCoords(axis, Location);
            // Toggling rather than setting the flag means two mirrors about the same axis restore
            // the original state.
            IsMirrored = !IsMirrored;
        }

        public virtual void AlignToGrid(int gridSize)
        {
            // Zero or negative sizes throw, while a size of 1 returns early and leaves Location as
            // it is.
            if (gridSize <= 0)
            {
                throw new System.ArgumentException("Invalid grid size");
            }
            if (gridSize < 2)
            {
                return;
            }
            Location = GeomUtils.SnapToGrid(Location, gridSize);
        }
    }
}
