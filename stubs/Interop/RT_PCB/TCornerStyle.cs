// Stand-in for the host's interop enum RT_PCB.TCornerStyle.
namespace RT_PCB
{
    public enum TCornerStyle
    {
        eCornerStyle90Degree,
        eCornerStyle45Degree,
        eCornerStyleRounded
    }
}
