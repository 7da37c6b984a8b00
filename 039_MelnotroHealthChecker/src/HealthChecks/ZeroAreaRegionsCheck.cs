/*
 * Flags user regions whose area is exactly zero, one violation per region, and reports each one in
 * a zero-area record that carries no extra context.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.Records;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// Проверка нарушений геометрических регионов с нулевой площадью.
    /// </summary>
    public class ZeroAreaRegionsCheck : HealthCheckPrimitiveBase
    {
        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            // No unique context is needed, so null is passed; argContext is forwarded but
            // GetViolationsCount does not read it.
            var count = GetViolationsCount(argPrimitive, argContext, null);
            if (count <= 0)
            {
                return null;
            }
            // The record takes only the id, the count and the region; there is no fixer and no
            // point list.
            return new HealthCheckZeroAreaRegionRecord(
                HealthCheckId(),
                count,
                argPrimitive as IPCB_Primitive);
        }

        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_ZeroAreaShapes;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Regions.ZeroArea";
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return argPrimitive as IPCB_Region2 != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            var region = argPrimitive as IPCB_Region2;
            //Note: Регионы анализируемой платы
            if (!RegionCheckUtils.IsUserRegion(region))
            {
                // Regions that RegionCheckUtils does not treat as user regions count 0, whatever
                // their area.
                return 0;
            }
            //Note: Регионы с нулевой площадью
            if (region.GetState_Area() != 0L)
            {
                // The test is exact: an area of 1 is not flagged, only 0.
                return 0;
            }
            return 1;
        }
    }
}
