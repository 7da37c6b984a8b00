// Stand-in for the host's Melnotro.Sch.Interfaces.Verification.ISchViolation.
namespace Melnotro.Sch.Interfaces.Verification
{
    public interface ISchViolation
    {
        RT_Workspace.TErrorKind ErrorKind { get; }
        bool IsSuppressed { get; }
        RT_Workspace.TErrorLevel ErrorLevel { get; set; }
        RT_Workspace.TConnectionCode Code1 { get; }
        RT_Workspace.TConnectionCode Code2 { get; }
        string Description();
        string DocumentPath();
    }
}
