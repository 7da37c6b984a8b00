/*
 * A Junction subtype whose Clone override returns another AutoJunction, so copies keep this type
 * rather than becoming plain junctions.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public class AutoJunction : Junction
    {
        public AutoJunction(Layer2Id id, Point location, CoreObject owner) : base(id, location, owner)
        {
        }

        /// <summary>
        /// Only Clone reaches this private copy constructor, passing the source and the new owner
        /// to the base.
        /// </summary>
        private AutoJunction(AutoJunction autoJunction, CoreObject owner): base(autoJunction, owner)
        {
        }

        public override Junction Clone(CoreObject owner)
        {
            return new AutoJunction(this, owner);
        }
    }
}
