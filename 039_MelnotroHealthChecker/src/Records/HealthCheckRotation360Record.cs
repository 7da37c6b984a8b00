using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A component rotated by a full turn; fixing it optimizes the rotations once for the run.
    /// </summary>
    public class HealthCheckRotation360Record : HealthCheckPrimitiveRecord, IPCB_HealthCheckRecordFixer
    {
        private readonly CommonFixer fixer;

        public HealthCheckRotation360Record(THealthCheckId argCheckId, int argViolationsCount, IPCB_Component argComponent, CommonFixer argFixer)
            : base(argCheckId, argViolationsCount, argComponent as IPCB_Primitive)
        {
            fixer = argFixer;
        }

        /// <summary>Fixed once the rotation optimizer process is sent; a record with no fixer has nothing to send.</summary>
        public bool Fix()
        {
            fixer?.Fix();
            return fixer != null;
        }

        /// <summary>The host's rotation optimizer process records its own undo.</summary>
        public bool IsUndoRedoHandledByImpl() => true;
    }
}
