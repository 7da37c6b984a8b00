/*
 * Binds a project-level check to the missing-pin-in-port-map error kind; the class adds no visit
 * logic beyond its constructor.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class MissingPinInPortMapCheck : ProjectViolationCheck
    {
        public MissingPinInPortMapCheck() : base(TErrorKind.eErrMissingPinInPortMap)
        {
        }
    }
}
