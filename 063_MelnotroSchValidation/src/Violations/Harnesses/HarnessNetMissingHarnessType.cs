/*
 * Reports a signal harness net that has no harness type, holding the caller's list of core objects
 * on that net. The message is fixed text. The document path is read from the first object, so the
 * list must not be empty, and the whole list is returned as the affected objects.
 */
using System.Collections.Generic;
using System.Linq;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Harnesses
{
    public class HarnessNetMissingHarnessType : BaseViolation
    {
        private readonly List<CoreObject> affectedObjects;

        public HarnessNetMissingHarnessType(TErrorKind errorKind, List<CoreObject> affectedObjects)
            : base(errorKind, TConnectionCode.Link)
        {
            this.affectedObjects = affectedObjects;
        }

        public override string Description()
        {
            return "Missing Harness Type on Signal Harness";
        }

        public override string DocumentPath()
        {
            return affectedObjects.First().GetSchematicFilePath();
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
