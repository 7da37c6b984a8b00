/*
 * Extends a primitive record with the outline segments found too short, each a pair of points,
 * exposed by count and index.
 */
using System.Collections.Generic;
using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// The segments of a region's outline that are too short.
    /// </summary>
    public class HealthCheckMicrosegmentsRecord : HealthCheckPrimitiveRecord, IPCB_HealthCheckMicrosegmentsRecord
    {
        /// <summary>
        /// Holds the caller's list by reference, so later changes to that list show through
        /// GetCount and GetSegment.
        /// </summary>
        private readonly IList<TCoordPointPair> segments;

        public HealthCheckMicrosegmentsRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Primitive argPrimitive, IList<TCoordPointPair> argSegments)
            : base(argCheckId, argViolationsCount, argPrimitive)
        {
            segments = argSegments;
        }

        public int GetCount()
        {
            return segments.Count;
        }

        public TCoordPointPair GetSegment(int argIndex)
        {
            // The index is zero-based, from 0 to GetCount() - 1.
            return segments[argIndex];
        }
    }
}
