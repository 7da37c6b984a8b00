// Stand-in for the host BOM engine's enum of ActiveBOM grid view modes (Melnotro.ActiveBOM.BomViewMode).
namespace Melnotro.ActiveBOM
{
    public enum BomViewMode
    {
        Base,
        Flat,
        Consolidated
    }
}
