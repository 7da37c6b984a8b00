using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Others;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Others
{
    public partial class FloatingDirectiveObjectCheck
    {
        /// <summary>
        /// A directive attached to no wire and lying in no blanket applies to nothing: it floats.
        /// No marker can reach it, so it is never suppressed.
        /// </summary>
        private void ProcessDirectiveObject(DirectiveObject directiveObject)
        {
            if (directiveObject.GetConnectionsIds().Count != 0 || directiveObject.GetBlanketsIds().Count != 0)
            {
                return;
            }

            AddViolation(new FloatingDirectiveObject(TErrorKind.eErr_FLOATING_COMPILER_DIRECTIVE, directiveObject), NoErcsCollectiveInfo.Empty);
        }
    }
}
