/*
 * Reports each xSignal (pin pair) whose state says it is broken, using the same gate, count and
 * record steps as the rule check. Objects that are not pin pairs, and intact pairs, yield null; a
 * broken pair yields a pin-pair record with count 1.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.Records;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// Проверка разорванных xSignal-ов.
    /// </summary>
    public class BrokenXSignalsCheck : HealthCheckBase
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_PinPairBroken;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.xSignalsBroken";
        }

        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            var mCount = GetViolationsCount(argPrimitive, argContext, null);
            if (mCount <= 0)
            {
                return null;
            }

            // The final argument of the record is left null; only the id, the count and the pair
            // are supplied here.
            return new HealthCheckPinPairRecord(HealthCheckId(), mCount, argPrimitive as IPCB_PinPair, null);
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return (argPrimitive as IPCB_PinPair) != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            // Called only after IsTypeForCheck has passed, so the cast is not null here; the
            // result is 1 or 0, never more.
            return (argPrimitive as IPCB_PinPair).GetState_IsBroken() ? 1 : 0;
        }
    }
}
