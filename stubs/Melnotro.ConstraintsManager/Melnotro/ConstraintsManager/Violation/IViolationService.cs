// Stand-in for the host's Melnotro.ConstraintsManager.Violation.IViolationService: the design rule violations of the board.
namespace Melnotro.ConstraintsManager.Violation
{
    public interface IViolationService
    {
        System.Collections.Generic.IReadOnlyList<IViolationResult> GetViolations(Abstractions.DataModel.IRuleData ruleData);
    }
}
