/*
 * A point on a connection where at most one pin can attach. It tracks its location, the attached
 * pin id and the owning connection. Its location moves, rotates and mirrors along with edits to
 * the drawing.
 */
using System.Diagnostics;

using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    [DebuggerDisplay("{Location,nq}, pin={PinId,nq}")]
    public class Junction : CoreObject
    {
        public Point Location { get; set; }

        /// <summary>
        /// Layer2Id.Empty means no pin is attached; HasPin and Disconnect rely on this.
        /// </summary>
        public Layer2Id PinId { get; private set; } = Layer2Id.Empty;

        /// <summary>
        /// Settable so a rebuilt junction takes the place of the one it replaces.
        /// </summary>
        public new Layer2Id Id { get => base.Id; set => base.Id = value; }

        /// <summary>
        /// Fallback owner id, used only while OwnerObject is null; once an owner is set, the
        /// owner's id wins.
        /// </summary>
        private Layer2Id ownerConnectorId = Layer2Id.Empty;

        /// <summary>
        /// The connection that owns the junction; one not yet in a connection holds the id set here.
        /// </summary>
        public Layer2Id OwnerConnectorId { get => OwnerObject?.Id ?? ownerConnectorId; set => ownerConnectorId = value; }

        public Junction(Layer2Id id, Point location, CoreObject owner)
            : base(id)
        {
            this.Location = location;
            this.SetOwner(owner);
        }

        /// <summary>
        /// Copies the pin attachment but not the owner. The caller supplies the owner, so the clone
        /// can belong to another connection.
        /// </summary>
        protected Junction(Junction junction, CoreObject owner)
            : base(junction)
        {
            this.Location = junction.Location;
            this.PinId = junction.PinId;
            this.SetOwner(owner);
        }

        public virtual Junction Clone(CoreObject owner)
        {
            return new Junction(this, owner);
        }

        public bool HasPin()
        {
            return this.PinId != Layer2Id.Empty;
        }

        /// <summary>
        /// Each junction takes one pin only: a second ConnectPin without a Disconnect in between
        /// throws.
        /// </summary>
        public void ConnectPin(Layer2Id pinId)
        {
            if (this.HasPin())
            {
                throw new System.InvalidOperationException("Junction is already connected.");
            }

            PinId = pinId;
        }

        public Layer2Id Disconnect()
        {
            // Returns the previous pin id and clears it; on a junction with no pin it returns
            // Empty.
            var pinId = PinId;
            PinId = Layer2Id.Empty;
            return pinId;
        }

        /// <summary>
        /// For example, a junction at (10, 20) gives "10,20".
        /// </summary>
        public string GetLocationString() => $"{Location.X},{Location.Y}";

        public virtual void MoveBy(int dx, int dy)
        {
            Location = Location.MoveBy(dx, dy);
        }

        public virtual void Rotate(Point centerPoint, TRotationBy90 rotation)
        {
            Location = CommandUtils.RotatePoint(centerPoint, rotation, Location);
        }

        public virtual void Mirror(Point axis)
        {
            Location = CommandUtils.MirrorCoords(axis, Location);
        }
    }
}
