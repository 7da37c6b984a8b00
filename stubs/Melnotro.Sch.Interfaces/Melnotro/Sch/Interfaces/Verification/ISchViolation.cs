// Stand-in for the host's Melnotro.Sch.Interfaces.Verification.ISchViolation: one design-rule violation.
namespace Melnotro.Sch.Interfaces.Verification
{
    public interface ISchViolation
    {
    }
}
