// Stand-in for the host's Melnotro.Sch.Interfaces.Verification.ISchViolation.
namespace Melnotro.Sch.Interfaces.Verification
{
    public interface ISchViolation
    {
        RT_Workspace.TErrorKind ErrorKind { get; }
        bool IsSuppressed { get; }
        string Description();
        string DocumentPath();
    }
}
