/*
 * Links a geometric segment to a net's changes container and its kind of change.
 */
using Melnotro.Comparison.Geometry;
using RT_Workspace;

namespace Melnotro.Comparison.Contracts.Report
{
    public class AdditionalLine
    {
        public Segment Line { get; set; }

        public IChangesContainer Net { get; set; }

        public ChangesKind ChangesKind { get; set; }
    }
}
