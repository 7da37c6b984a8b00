/*
 * Registered only for the floating compiler directive error kind. Each of the four directive kinds
 * visited on a schematic (differential pair, no-ERC, parameter set and probe) is passed unchanged
 * to the shared ProcessDirectiveObject routine, so all four are handled the same way.
 */
using Melnotro.Sch.Base;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Others;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Others
{
    public partial class FloatingDirectiveObjectCheck : SchematicViolationCheck
    {
        public FloatingDirectiveObjectCheck() : base(new TErrorKind[] { TErrorKind.eErr_FLOATING_COMPILER_DIRECTIVE}) { }

        public override void Visit(DifferentialPair differentialPair)
        {
            ProcessDirectiveObject(differentialPair);
        }

        public override void Visit(NoErc noErc)
        {
            ProcessDirectiveObject(noErc);
        }

        public override void Visit(ParameterSet parameterSet)
        {
            ProcessDirectiveObject(parameterSet);
        }

        public override void Visit(Probe probe)
        {
            ProcessDirectiveObject(probe);
        }
    }
}
