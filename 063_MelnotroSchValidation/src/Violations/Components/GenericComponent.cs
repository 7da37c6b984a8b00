/*
 * Flags a generic component on a single part. Storage of the part and document handling come from
 * PartViolationBase, and only the message is built here.
 */
using RT_Workspace;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class GenericComponent : PartViolationBase
    {
        public GenericComponent(TErrorKind errorKind, Part part)
            : base(errorKind, part)
        {
        }

        public override string Description()
        {
            var unitSystem = Part.GetSchematicDisplaySystem();
            // The location is formatted in the schematic's own display unit system.
            var location = GetLocationInCorrectForm(Part.Location, unitSystem);
            return "Generic Component " + Part.Designator + " is placed at " + location;
        }
    }
}
