using Melnotro.HealthChecker.HealthChecks;
using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A component whose designator another component already has; fixing it reannotates the
    /// board once for all such records of the run.
    /// </summary>
    public class DuplicatedComponentDesignatorsRecord : HealthCheckPrimitiveRecord, IPCB_HealthCheckRecordFixer
    {
        private readonly DuplicatedComponentDesignatorsCheck.DynamicContext context;

        public DuplicatedComponentDesignatorsRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_Component argComponent, DuplicatedComponentDesignatorsCheck.DynamicContext argContext)
            : base(argCheckId, argViolationsCount, argComponent as IPCB_Primitive)
        {
            context = argContext;
        }

        /// <summary>Fixed once the re-annotate process is sent; a record with no context has nothing to send.</summary>
        public bool Fix()
        {
            context?.Fix();
            return context != null;
        }

        /// <summary>The host's re-annotate process records its own undo.</summary>
        public bool IsUndoRedoHandledByImpl() => true;
    }
}
