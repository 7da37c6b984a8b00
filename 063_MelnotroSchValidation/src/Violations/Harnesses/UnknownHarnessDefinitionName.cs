/*
 * Reports a harness type that matches no known harness definition. The type string is stored
 * separately from the object that carries it, so the message can name it directly. That single
 * object provides the document path and is the only affected object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Harnesses
{
    public class UnknownHarnessDefinitionName : BaseViolation
    {
        private readonly CoreObject affectedObject;
        private readonly string harnessType;

        public UnknownHarnessDefinitionName(TErrorKind errorKind, CoreObject affectedObject, string harnessType)
            : base(errorKind, TConnectionCode.Link)
        {
            this.affectedObject = affectedObject;
            this.harnessType = harnessType;
        }

        public override string Description()
        {
            return "Unknown Harness Type " + this.harnessType;
        }

        public override string DocumentPath()
        {
            return affectedObject.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return affectedObject; }
        }
    }
}
