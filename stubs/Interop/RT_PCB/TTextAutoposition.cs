// Stand-in for the host's interop enum RT_PCB.TTextAutoposition.
namespace RT_PCB
{
    public enum TTextAutoposition
    {
        Cp_Manual,
        Cp_TopLeft,
        Cp_CenterLeft,
        Cp_BottomLeft,
        Cp_TopCenter,
        Cp_CenterCenter,
        Cp_BottomCenter,
        Cp_TopRight,
        Cp_CenterRight,
        Cp_BottomRight
    }
}
