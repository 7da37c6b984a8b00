/*
 * Models a harness wire as an ordered list of junction points, each wrapped in a
 * HarnessWireJunction owned by the wire, together with the data object's line width. Segments are
 * not stored: GetSegments pairs consecutive junctions lazily on each call and can skip zero-length
 * pairs. The copy constructor copies each junction with the new wire as its owner. The wire's own
 * location is always Point.Empty, and Accept forwards only to wiring-diagram visitors.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.Editor;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using Rt_Schematic;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Melnotro.Har.WiringDiagram.Design
{
    [DebuggerDisplay("HarnessWire with {Junctions.Count, nq} junction(s) that starts in {Junctions[0].Location} ({Id, nq})")]
    public class HarnessWire : PlaceableObject
    {
        public new ISchDataHarnessWire DataObject => base.DataObject as ISchDataHarnessWire;
        public TSize LineWidth { get; }

        public IReadOnlyList<HarnessWireJunction> Junctions { get; }

        public HarnessWire(Layer2Id id,
                           ISchDataHarnessWire dataObject,
                           IEnumerable<Point> junctionsPoints)
            : base(id,
                   dataObject)
        {
            LineWidth = dataObject.GetLineWidth();
            // Junction order follows the input points, and that order defines which junctions form
            // segments.
            Junctions = junctionsPoints.Select(junctionPoint => new HarnessWireJunction(junctionPoint,
                                                                                        this))
                                       .ToList();
        }

        public HarnessWire(HarnessWire harnessWire)
            : base(harnessWire)
        {
            LineWidth = harnessWire.LineWidth;
            Junctions = harnessWire.Junctions.Select(junction => new HarnessWireJunction(junction,
                                                                                         this))
                                             .ToList();
        }

        /// <summary>
        /// The wire's own location ignores the data object and is always Point.Empty; its geometry
        /// lives in Junctions.
        /// </summary>
        protected override Point GetLocationToUse(ISchDataGraphicalObject dataObject)
        {
            return Point.Empty;
        }

        public override void Accept(IHarnessDocumentObjectsVisitor objectsVisitor)
        {
            (objectsVisitor as IHarnessWiringDiagramObjectsVisitor)?.Visit(this);
        }

        /// <summary>
        /// Yields one segment per adjacent pair of junctions, so n junctions give at most n - 1
        /// segments, and zero or one junction gives none. Example: junctions at (0,0), (0,0), (5,0)
        /// give two segments when onlyNonEmpty is false, but only (0,0)-(5,0) when it is true. The
        /// iterator is lazy, and each enumeration creates new segment objects.
        /// </summary>
        public IEnumerable<HarnessWireSegment> GetSegments(bool onlyNonEmpty = false)
        {
            HarnessWireJunction previousJunction = null;
            foreach (var junction in Junctions)
            {
                // The first junction only primes previousJunction. previousJunction is updated
                // even when a segment is skipped, so each junction is compared only with the one
                // right before it.
                if (previousJunction != null && (!onlyNonEmpty || previousJunction.Location != junction.Location))
                    yield return new HarnessWireSegment(previousJunction,
                                                        junction,
                                                        this);

                previousJunction = junction;
            }
        }
    }
}
