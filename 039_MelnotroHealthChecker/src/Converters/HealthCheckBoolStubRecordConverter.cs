/*
 * Produces a fixed issue text for checks that carry no per-item detail, optionally preceded by the
 * record's violation count. Also declares a delegate type that takes a board and returns a bool.
 */
using Basic;
using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    public delegate bool HealthCheckBoolStubRecordConverterCheckCriteria(RT_PCB.IPCB_Board argBoard);

    public class HealthCheckBoolStubRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckRecord>
    {
        private readonly string violationStub;
        private bool addCountFirst;

        public HealthCheckBoolStubRecordConverter(IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard, string argViolationStub, bool argVddCountFirst = false)
            : base(argRecord, argBoard)
        {
            this.violationStub = argViolationStub;
            this.addCountFirst = argVddCountFirst;
        }

        public override string GetViolationDescription(int argIndex)
        {
            // Example: count 3 with stub "Unrouted" gives "3 Unrouted". Without the count flag the
            // result is " Unrouted", with a leading space. The index is unused.
            return (addCountFirst ? string.Format("{0}", this.Record.GetViolationsCount()) : "")+ " " + this.violationStub;
        }
    }
}
