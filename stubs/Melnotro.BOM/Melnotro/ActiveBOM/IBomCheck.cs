// Stand-in for the host BOM engine's Melnotro.ActiveBOM.IBomCheck: one BOM check.
namespace Melnotro.ActiveBOM
{
    public interface IBomCheck
    {
        string Id { get; }
    }
}
