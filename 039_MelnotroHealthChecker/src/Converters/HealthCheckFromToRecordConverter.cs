/*
 * Turns a from-to record into issue text: the caller's prefix followed by the record's identifier.
 * When the record's primitive is no longer alive on the board, it returns the shared
 * deprecated-issue text instead.
 */
using DXP;
using RT_PCB;

namespace Melnotro.HealthChecker.Converters 
{
    public class HealthCheckFromToRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckFromToRecord>
    {
        private readonly string violationPrefix;

        public HealthCheckFromToRecordConverter(IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard, string argViolationPrefix) : base(argRecord, argBoard)
        {
            this.violationPrefix = argViolationPrefix;
        }

        public override string GetViolationDescription(int argIndex)
        {
            if (!RecordToIssuesConverterUtils.IsPrimitiveInBoardAlive(Record.GetPrimitive()))
            {
                return RecordToIssuesConverterUtils.DepricatedIssue;
            }
            // Example: prefix "FromTo" and identifier "U1-1:R2-2" give "FromTo: U1-1:R2-2".
            return violationPrefix + ": " + Record.GetIdentifier();
        }
    }
}
