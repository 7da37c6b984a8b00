/*
 * Reports a harness net that carries more than one harness type. The types are listed
 * comma-separated in the message; for example, types A and B give "Multiple Harness Types on
 * harness A, B". The stored objects serve both as the affected objects and as the source of the
 * document path.
 */
using System.Collections.Generic;
using System.Linq;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Harnesses
{
    public class MultipleHarnessTypesOnHarnessNet : BaseViolation
    {
        private readonly CoreObject[] affectedObjects;
        private readonly string[] harnessTypes;

        public MultipleHarnessTypesOnHarnessNet(TErrorKind errorKind, CoreObject[] affectedObjects, string[] harnessTypes)
            : base(errorKind, TConnectionCode.Link)
        {
            this.affectedObjects = affectedObjects;
            this.harnessTypes = harnessTypes;
        }

        public override string Description()
        {
            return "Multiple Harness Types on harness " + string.Join(", ", harnessTypes);
        }

        public override string DocumentPath()
        {
            // The path comes from the first affected object. The null-conditional gives null if
            // that element is null.
            return (this.AffectedObjects.First() as CoreObject)?.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                return this.affectedObjects;
            }
        }
    }
}
