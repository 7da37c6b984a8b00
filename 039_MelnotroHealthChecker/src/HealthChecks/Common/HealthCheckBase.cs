/*
 * Base for health checks that report a violation count per checked object. Check filters objects
 * through IsTypeForCheck, asks GetViolationsCount for the count, and returns a record only when
 * that count is positive. Derived checks must override HealthCheckId, GetAnalyticsName,
 * GetViolationsCount and IsTypeForCheck; otherwise those calls throw NotImplementedException.
 */
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckBase : IHealthCheck, IAnalyticsNameGetter
    {
        public virtual THealthCheckId HealthCheckId()
        {
            throw new System.NotImplementedException();
        }

        public virtual RT_PCB.IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!this.IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            int count = GetViolationsCount(argPrimitive, argContext);

            // A zero or negative count produces no record, which callers see as null. A count of 2
            // yields a record carrying the check id and 2.
            if (count <= 0)
            {
                return null;
            }

            return new Records.HealthCheckRecord(this.HealthCheckId(), count);
        }

        public virtual string GetAnalyticsName()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Check passes no unique context, so the third argument is null on that path.
        /// </summary>
        protected virtual int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext = null)
        {
            throw new System.NotImplementedException();
        }

        protected virtual bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            throw new System.NotImplementedException();
        }
    }
}
