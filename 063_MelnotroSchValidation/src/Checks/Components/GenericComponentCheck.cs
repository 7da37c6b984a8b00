/*
 * Reports a generic-component violation for each visited schematic part that IsGenericComponent
 * flags, attaching that part's collective no-ERC information to the violation.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class GenericComponentCheck : SchematicViolationCheck
    {
        public GenericComponentCheck() : base(TErrorKind.eErrGenericComponent)
        {
        }

        public override void Visit(Part part)
        {
            if (part.IsGenericComponent())
            {
                AddViolation(new GenericComponent(TErrorKind.eErrGenericComponent, part), part.GetNoErcsCollectiveInfo());
            }
        }
    }
}
