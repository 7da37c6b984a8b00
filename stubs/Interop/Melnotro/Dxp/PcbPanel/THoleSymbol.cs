// Stand-in for the host's interop enum Melnotro.Dxp.PcbPanel.THoleSymbol.
namespace Melnotro.Dxp.PcbPanel
{
    public enum THoleSymbol
    {
        eDrawingSquare,
        eDrawingXA
    }
}
