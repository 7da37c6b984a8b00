/*
 * Flags a design rule that reports itself invalid. Check accepts only rule objects and asks
 * GetViolationsCount for a count of 0 or 1. It returns null when nothing is wrong, and otherwise a
 * broken-rule record that carries the id, the count and the rule.
 */
using Melnotro.HealthChecker.HealthChecks.Common;
using Melnotro.HealthChecker.Records;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// Проверка нарушенных правил.
    /// </summary>
    public class BrokenRuleCheck : HealthCheckBase
    {
        public override THealthCheckId HealthCheckId()
        {
            return THealthCheckId.eHC_RuleBroken;
        }

        public override string GetAnalyticsName()
        {
            return "PCBBoard.Count.Rules.Broken";
        }

        public override IPCB_HealthCheckRecord Check(IAgileObject argPrimitive, IHealthCheckCommonContext argContext = null)
        {
            if (!IsTypeForCheck(argPrimitive))
            {
                return null;
            }

            // The type gate above ensures that the cast inside GetViolationsCount yields a rule;
            // no unique context is needed, so null is passed.
            var mCount = GetViolationsCount(argPrimitive, argContext, null);
            if (mCount <= 0)
            {
                return null;
            }
            return new HealthCheckBrokenRuleRecord(HealthCheckId(), mCount, argPrimitive as IPCB_Rule);
        }

        protected override bool IsTypeForCheck(IAgileObject argPrimitive)
        {
            return (argPrimitive as IPCB_Rule) != null;
        }

        protected override int GetViolationsCount(IAgileObject argPrimitive, IHealthCheckCommonContext argContext, IHealthCheckUniqueContext argUniqueContext)
        {
            var iPCB_Rule = argPrimitive as IPCB_Rule;

            // Any invalid rule counts as exactly one violation.
            return iPCB_Rule.IsValid() ? 0 : 1;
        }
    }
}
