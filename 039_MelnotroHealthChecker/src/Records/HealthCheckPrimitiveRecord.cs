/*
 * Adds to the base record the one primitive it concerns, passing the check id and violation count
 * on to the base and returning the primitive as given.
 */
using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A record about one primitive of the board.
    /// </summary>
    public class HealthCheckPrimitiveRecord : HealthCheckRecord, IPCB_HealthCheckPrimitiveRecord
    {
        private readonly IPCB_Primitive primitive;

        public HealthCheckPrimitiveRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Primitive argPrimitive)
            : base(argCheckId, argViolationsCount)
        {
            primitive = argPrimitive;
        }

        public IPCB_Primitive GetPrimitive()
        {
            return primitive;
        }
    }
}
