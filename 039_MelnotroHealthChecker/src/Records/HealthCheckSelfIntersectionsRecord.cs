/*
 * Extends a primitive record with the points where the outline crosses itself, stored as
 * InterfacedCoordPoint wrappers and handed out by index as plain TCoordPoint values.
 */
using System.Collections.Generic;
using RT_PCB;
using static Melnotro.HealthChecker.Geometry.GeometryUtilities;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// The points where a region's outline crosses itself.
    /// </summary>
    public class HealthCheckSelfIntersectionsRecord : HealthCheckPrimitiveRecord, IPCB_HealthCheckSelfIntersectionsRecord
    {
        /// <summary>
        /// The caller's list, kept by reference rather than copied.
        /// </summary>
        private readonly IList<InterfacedCoordPoint> points;

        public HealthCheckSelfIntersectionsRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Primitive argPrimitive, IList<InterfacedCoordPoint> argPoints)
            : base(argCheckId, argViolationsCount, argPrimitive)
        {
            points = argPoints;
        }

        public int GetCount()
        {
            return points.Count;
        }

        public TCoordPoint GetPoint(int argIndex)
        {
            // The index is zero-based; returns the stored point's Point, so callers never see the
            // wrapper.
            return points[argIndex].Point;
        }
    }
}
