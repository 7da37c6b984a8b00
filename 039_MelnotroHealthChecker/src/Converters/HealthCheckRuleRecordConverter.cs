/*
 * Turns a rule record into issue text made of the caller's prefix and the rule's name. When the
 * rule object is no longer alive, it returns the shared deprecated-issue text instead.
 */
using DXP;
using RT_PCB;

namespace Melnotro.HealthChecker.Converters 
{
    public class HealthCheckRuleRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckRuleRecord>
    {
        private readonly string violationPrefix;

        public HealthCheckRuleRecordConverter(IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard, string argViolationPrefix)
            : base(argRecord, argBoard)
        {
            this.violationPrefix = argViolationPrefix;
        }

        public override string GetViolationDescription(int argIndex)
        {
            IPCB_Rule rule = this.Record.GetRule();
            // Uses IsPrimitiveAlive on the rule, not the in-board variant that the primitive
            // converters call.
            if (!RecordToIssuesConverterUtils.IsPrimitiveAlive(rule))
            {
                return RecordToIssuesConverterUtils.DepricatedIssue;
            }
            return violationPrefix + ": " + rule.GetState_Name();
        }
    }
}
