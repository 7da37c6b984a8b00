/*
 * Variant of the base check whose record also carries the checked object as a primitive, so
 * converters and navigation can reach it later.
 */
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckPrimitiveBase : HealthCheckBase
    {
        public override RT_PCB.IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!this.IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            int count = GetViolationsCount(argPrimitive, argContext);

            if (count <= 0)
            {
                return null;
            }

            // The as-cast gives a null primitive when the object is not an IPCB_Primitive.
            return new Records.HealthCheckPrimitiveRecord(HealthCheckId(), count, argPrimitive as RT_PCB.IPCB_Primitive);
        }
    }
}
