// Stand-in for the host's interop enum RT_PCB.TTextBorderSpaceType.
namespace RT_PCB
{
    public enum TTextBorderSpaceType
    {
        eTextBorder_Margin,
        eTextBorder_Offset,
        Manual,
        Margin
    }
}
