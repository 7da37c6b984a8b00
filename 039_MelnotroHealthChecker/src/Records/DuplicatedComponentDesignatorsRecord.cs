using Melnotro.HealthChecker.HealthChecks;
using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A component whose designator another component already has; fixing it reannotates the
    /// board once for all such records of the run.
    /// </summary>
    public class DuplicatedComponentDesignatorsRecord : HealthCheckPrimitiveRecord
    {
        private readonly DuplicatedComponentDesignatorsCheck.DynamicContext context;

        public DuplicatedComponentDesignatorsRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Component argComponent, DuplicatedComponentDesignatorsCheck.DynamicContext argContext)
            : base(argCheckId, argViolationsCount, argComponent as IPCB_Primitive)
        {
            context = argContext;
        }

        public void Fix()
        {
            context?.Fix();
        }
    }
}
