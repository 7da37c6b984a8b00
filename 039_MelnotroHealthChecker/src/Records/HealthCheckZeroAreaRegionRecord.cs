using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A user region whose area is zero.
    /// </summary>
    public class HealthCheckZeroAreaRegionRecord : HealthCheckPrimitiveRecord
    {
        public HealthCheckZeroAreaRegionRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Primitive argPrimitive)
            : base(argCheckId, argViolationsCount, argPrimitive)
        {
        }
    }
}
