/*
 * Splits one segment of a connection at a given point. Nothing changes if the id does not name a
 * connection, if a junction already sits at the point within the connectivity tolerance, or if no
 * segment lies within that tolerance.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Commands;

public class SplitSegment : Command
{
    private readonly Layer2Id connectionId;
    private readonly Point location;

    public SplitSegment(Layer2Id connectionId, Point location)
    {
        this.connectionId = connectionId;
        this.location = location;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        var tolerance = editHandler.GetConnectivityTolerance();
        if (editHandler.GetObject(connectionId) is Core.Design.Connection connection &&
            connection.GetJunction(location, tolerance) == null)
        {
            var segmentIdx = connection.FindSegmentIdx(location, tolerance);
            // FindSegmentIdx reports no matching segment with -1.
            if (segmentIdx != -1)
            {
                connection.SplitSegment(segmentIdx, location);
            }
        }
    }
}
