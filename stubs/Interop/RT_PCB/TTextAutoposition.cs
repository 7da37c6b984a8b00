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
        Cp_BottomRight,
        autopos_Manual = Cp_Manual,
        autopos_LeftAbove = Cp_TopLeft,
        autopos_LeftCenter = Cp_CenterLeft,
        autopos_LeftBottom = Cp_BottomLeft,
        autopos_CenterAbove = Cp_TopCenter,
        autopos_Center = Cp_CenterCenter,
        autopos_CenterBottom = Cp_BottomCenter,
        autopos_RightAbove = Cp_TopRight,
        autopos_RightCenter = Cp_CenterRight,
        autopos_RightBottom = Cp_BottomRight
    }
}
