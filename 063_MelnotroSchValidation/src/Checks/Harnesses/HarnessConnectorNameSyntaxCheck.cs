/*
 * Reports a harness connector whose harness type is empty or contains any of the characters [ ] {
 * } . : and records which of the two rules failed. A valid harness type returns early, so no
 * violation is added. The violation uses the connector's own suppression info.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Harnesses;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Harnesses;

public class HarnessConnectorNameSyntaxCheck : SchematicViolationCheck
{
    public HarnessConnectorNameSyntaxCheck() : base(TErrorKind.eHarnessConnectorNameSyntaxError)
    {
    }

    public override void Visit(HarnessConnector harnessConnector)
    {
        HarnessConnectorNameSyntax.SyntaxErrorKind ruleViolated;
        string harnessType = harnessConnector.GetHarnessType();

        if (harnessType.Length == 0)
        {
            ruleViolated = HarnessConnectorNameSyntax.SyntaxErrorKind.eEmpty;
        }
        else if (harnessType.IndexOfAny(new[] { '[', ']', '{', '}', '.', ':' }) != -1)
        {
            ruleViolated = HarnessConnectorNameSyntax.SyntaxErrorKind.eIllegalCharacter;
        }
        else
        {
            return;
        }

        AddViolation(new HarnessConnectorNameSyntax(TErrorKind.eHarnessConnectorNameSyntaxError, harnessConnector, ruleViolated), Suppression.GetNoErcsCollectiveInfo(harnessConnector));
    }
}
