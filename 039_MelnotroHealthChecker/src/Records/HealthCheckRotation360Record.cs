using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A component rotated by a full turn; fixing it optimizes the rotations once for the run.
    /// </summary>
    public class HealthCheckRotation360Record : HealthCheckPrimitiveRecord
    {
        private readonly CommonFixer fixer;

        public HealthCheckRotation360Record(THealthCheckId argCheckId, int argViolationsCount, IPCB_Component argComponent, CommonFixer argFixer)
            : base(argCheckId, argViolationsCount, argComponent as IPCB_Primitive)
        {
            fixer = argFixer;
        }

        public void Fix()
        {
            fixer?.Fix();
        }
    }
}
