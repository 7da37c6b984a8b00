/*
 * Flags each component whose ReferencePointOutsideArea query returns true, one violation per
 * component; IsTypeForCheck skips other objects.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    public class ReferencePointOutsideAreaCheck : HealthCheckPrimitiveBase
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_ReferencePointOutsideArea;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Components.ReferencePointOutsideArea";
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return argPrimitive as IPCB_Component != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            // The type gate runs first, so the cast is never null here; the result is only 0 or 1.
            return (argPrimitive as IPCB_Component).ReferencePointOutsideArea() ? 1 : 0;
        }
    }
}
