// Stand-in for the host BOM engine's enum of BOM check issue levels (Melnotro.ActiveBOM.BomIssueLevel).
namespace Melnotro.ActiveBOM
{
    public enum BomIssueLevel
    {
        NoReport,
        Warning,
        Error,
        FatalError
    }
}
