// Stand-in for the host's Melnotro.ConstraintsManager.Violation.IViolationResult: one design rule violation.
namespace Melnotro.ConstraintsManager.Violation
{
    public interface IViolationResult
    {
    }
}
