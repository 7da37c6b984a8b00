/*
 * Holds one vertex of a HarnessWire: its location and its owning wire.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using System.Diagnostics;

namespace Melnotro.Har.WiringDiagram.Design
{
    [DebuggerDisplay("HarnessWireJunction {Location} ({Id, nq})")]
    public class HarnessWireJunction : CoreObject
    {
        public Point Location { get; }

        /// <summary>
        /// Each junction built from a point gets a freshly created id, so two junctions at the same
        /// location still have different ids.
        /// </summary>
        public HarnessWireJunction(Point location, HarnessWire ownerObject)
            : base(Layer2Id.Create())
        {
            Location = location;
            OwnerObject = ownerObject;
        }

        /// <summary>
        /// Keeps the source's id and location but takes the new owner, so a copied wire's junctions
        /// refer to the copy.
        /// </summary>
        public HarnessWireJunction(HarnessWireJunction harnessWireJunction, HarnessWire ownerObject)
            : base(harnessWireJunction)
        {
            Location = harnessWireJunction.Location;
            OwnerObject = ownerObject;
        }
    }
}
