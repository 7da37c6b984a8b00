/*
 * A user-placed junction modeled as a net whose path sits entirely on one point.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public sealed class ManualJunction : Net
    {
        public ISchDataJunction SchData => GetSchData() as ISchDataJunction;

        public ManualJunction(Layer2Id id, Point location)
            : base(id)
        {
            // Both path points equal the location, for example (5, 5) to (5, 5), so the path has
            // no length.
            SetPath(new[] { location, location });
            Location = location;
        }

        public ManualJunction(ManualJunction manualJunction)
            : base(manualJunction)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
