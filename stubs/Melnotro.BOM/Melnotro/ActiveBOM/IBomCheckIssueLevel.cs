// Stand-in for the host BOM engine's Melnotro.ActiveBOM.IBomCheckIssueLevel: the level a BOM check reports at.
namespace Melnotro.ActiveBOM
{
    public interface IBomCheckIssueLevel
    {
        IBomCheck Check { get; }
        BomIssueLevel Level { get; }
    }
}
