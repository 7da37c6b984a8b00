/*
 * Accepts a region only when it exists, has the vPolygon flag off, has no owning polygon, does not
 * sit in a polygon and is not a teardrop.
 */
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public static class RegionCheckUtils
    {
        public static bool IsUserRegion(RT_PCB.IPCB_Region2 argRegion)
        {
            return argRegion != null &&
                   !argRegion.GetState_Enabled_vPolygon() &&
                   argRegion.GetState_Polygon() == null &&
                   !argRegion.GetState_InPolygon() &&
                   !argRegion.GetState_TearDrop();
        }
    }
}
