/*
 * Reports any core object that is unconnected, optionally scoped to a project variant. Unlike the
 * other violations here, the error kind is fixed but the connection code is chosen by the caller.
 * The message is built from the object's descriptor, the variant description when there is one,
 * and the location.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class UnconnectedNetItem : BaseViolation
    {
        private readonly CoreObject coreObject;
        private readonly ProjectVariant projectVariant;

        public UnconnectedNetItem(CoreObject coreObject, ProjectVariant projectVariant, TConnectionCode connectionCode)
            : base(TErrorKind.UnconnectedLine, connectionCode)
        {
            this.coreObject = coreObject;
            this.projectVariant = projectVariant;
        }

        public override string Description()
        {
            var displayUnit = coreObject.GetSchematicDisplaySystem();
            var electricalObject = coreObject as IConnectionItem;

            // Objects that are not IConnectionItem have no location, which leaves an empty string.
            // In that case the message ends with " at " and nothing after it.
            var location = electricalObject != null ? GetLocationInCorrectForm(electricalObject.Location, displayUnit) : string.Empty;
            var variantDesc = projectVariant != null ? " in variant \"" + projectVariant.Description + "\"" : string.Empty;

            return "Unconnected " + ObjectsDescriptorsUtils.GetObjectDescriptor(coreObject) + variantDesc + " at " + location;
        }

        public override string DocumentPath()
        {
            return coreObject.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { yield return coreObject; }
        }
    }
}
