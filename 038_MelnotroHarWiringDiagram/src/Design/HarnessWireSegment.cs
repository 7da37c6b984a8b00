/*
 * Describes the straight piece of a wire between two junctions. Through ISection it exposes the
 * two end points and a hit test for points along the segment.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Utils;
using System.Diagnostics;

namespace Melnotro.Har.WiringDiagram.Design
{
    [DebuggerDisplay("HarnessWireSegment {Junction1.Location}-{Junction2.Location} ({Id, nq})")]
    public class HarnessWireSegment : CoreObject, ISection
    {
        public HarnessWireJunction Junction1 { get; }
        public HarnessWireJunction Junction2 { get; }

        /// <summary>
        /// The id text joins both junction ids with '&amp;'. Recreating a segment from the same two
        /// junctions in the same order gives the same id text; the reversed order gives different
        /// text.
        /// </summary>
        public HarnessWireSegment(HarnessWireJunction junction1, HarnessWireJunction junction2, HarnessWire ownerObject)
            : base(new Layer2Id($"{junction1.Id}&{junction2.Id}"))
        {
            Junction1 = junction1;
            Junction2 = junction2;
            OwnerObject = ownerObject;
        }

        public Point GetPoint1()
        {
            return Junction1.Location;
        }

        public Point GetPoint2()
        {
            return Junction2.Location;
        }

        /// <summary>
        /// Delegates to IsPointBetweenTwoOthers with the two junction locations and passes
        /// proximityDelta through unchanged; proximityDelta is 0 by default.
        /// </summary>
        public bool Contains(Point pointToCheck, int proximityDelta = 0)
        {
            return MathematicalOperations.IsPointBetweenTwoOthers(pointToCheck,
                                                                  Junction1.Location,
                                                                  Junction2.Location,
                                                                  proximityDelta);
        }
    }
}
