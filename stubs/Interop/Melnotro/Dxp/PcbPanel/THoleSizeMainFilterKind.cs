// Stand-in for the host's interop enum Melnotro.Dxp.PcbPanel.THoleSizeMainFilterKind.
namespace Melnotro.Dxp.PcbPanel
{
    public enum THoleSizeMainFilterKind
    {
        cfPrimitiveType,
        cfPlating,
        cfOwnershipFilter,
        cfHoleType,
        cfSelectionFilter
    }
}
