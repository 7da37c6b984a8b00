using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A design rule whose scope names objects that are not on the board.
    /// </summary>
    public class HealthCheckBrokenRuleRecord : HealthCheckRecord, IPCB_HealthCheckRuleRecord
    {
        private readonly IPCB_Rule rule;

        public HealthCheckBrokenRuleRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Rule argRule)
            : base(argCheckId, argViolationsCount)
        {
            rule = argRule;
        }

        public IPCB_Rule GetRule()
        {
            return rule;
        }
    }
}
