/*
 * Reports one unconnected power object by name. Its location is formatted in its own schematic's
 * display system. The same object supplies the document path and is the only affected object.
 */
using System.Collections.Generic;
using Melnotro.Sch;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class FloatingPowerObject : BaseViolation
    {
        private readonly PowerObject powerObject;

        public FloatingPowerObject(TErrorKind errorKind, PowerObject powerObject) : base(errorKind, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.powerObject = powerObject;
        }

        public override string Description()
        {
            return "Floating Power Object " + powerObject.GetName() + " at (" +
                   GetLocationInCorrectForm(powerObject.Location, powerObject.GetSchematicDisplaySystem()) + ")";
        }

        public override string DocumentPath()
        {
            return powerObject.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // The iterator yields exactly one object and is re-run each time the property is
                // enumerated.
                yield return powerObject;
            }
        }
    }
}
