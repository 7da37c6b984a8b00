using System;

using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;

using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    /// <summary>
    /// Checks whether a placed part bears a designator.
    /// </summary>
    // Corresponds to RT_Session.bgit_AddUndesignatedPart.
    public class UndesignatedPartCheck : SchematicViolationCheck
    {
        public UndesignatedPartCheck() : base(new[] { TErrorKind.TYPE_TEST_UNDESIGNATED_COMPONENT })
        {
        }

        // One violation for each undesignated part, so one for each part that has an empty or unresolved designator
        // when parts are dynamically reported.

        // TYPE_TEST_UNDESIGNATED_COMPONENT.
        // Corresponds to RT_Session.bgit_AddUndesignatedPart.
        public override void Visit(Part part)
        {
            // A designator that is empty or still holds a '?' placeholder counts as undesignated,
            // for example "R?" or "U1?".
            if (part.Designator.Length == 0 || part.Designator.IndexOf('?') != -1)
            {
                AddViolation(new UndesignatedPart(part), Suppression.GetNoErcsCollectiveInfo(part));
            }
        }
    }
}
