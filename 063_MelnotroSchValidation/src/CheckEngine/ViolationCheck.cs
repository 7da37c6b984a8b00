/*
 * Holds the error kinds a check reports and accumulates its violations, settling each violation's
 * suppression before storing it. Helpers build suppression info for one object, or for several
 * objects combined with And, each from that object's own schematic.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.Validation.Violations;
using RT_Workspace;

namespace Melnotro.Sch.Validation.CheckEngine
{
    public abstract class ViolationCheck : Checks.IViolationCheck
    {
        public TErrorKind[] ErrorKinds { get; }

        /// <summary>
        /// Returns the list itself rather than a copy, so later additions and clears show through
        /// any reference already handed out.
        /// </summary>
        public IEnumerable<ISchViolation> GetViolations() => violations;

        protected ViolationCheck(params TErrorKind[] errorKinds)
        {
            ErrorKinds = errorKinds;
        }

        private readonly List<ISchViolation> violations = new List<ISchViolation>();

        protected void AddViolation(BaseViolation violation, NoErcsCollectiveInfo suppressionProvider)
        {
            // Suppression is applied before the violation is stored, so stored violations already
            // carry their suppression state.
            violation.ManageSuppression(suppressionProvider);
            violations.Add(violation);
        }

        public void ClearViolations()
        {
            violations.Clear();
        }

        protected NoErcsCollectiveInfo GetNoErcInfo(CoreObject coreObject, ProjectData project)
        {
            // A fresh provider is built for each call from the schematic the object belongs to
            // within the project.
            return coreObject != null
                ? SuppressionProvider.CreateSchematicSuppressionProvider(coreObject.GetSchematic(project)).GetNoErcsCollectiveInfo(coreObject)
                : NoErcsCollectiveInfo.Empty;
        }

        protected NoErcsCollectiveInfo GetNoErcInfoAll(IEnumerable<CoreObject> coreObjects, ProjectData project)
        {
            // Null objects become Empty. The loop folds left, so for three objects infos[0]
            // becomes And(And(a, b), c). At least one object is required, because infos[0] is read
            // unconditionally.
            List<NoErcsCollectiveInfo> infos = coreObjects.Select(coreObject => GetNoErcInfo(coreObject, project))
                .ToList();

            for (int i = 1; i < infos.Count; i++)
            {
                infos[0] = NoErcsCollectiveInfo.And(infos[0], infos[i]);
            }
            
            return infos[0];
        }
    }
}
