// Stand-in for the host's interop enum RT_PCB.TTextBorderSpaceType.
namespace RT_PCB
{
    public enum TTextBorderSpaceType
    {
        eTextBorder_Margin,
        eTextBorder_Offset,
        Manual,
        Margin,
        // The classic text panel's name of the mode in which the offset from the inverted rectangle is edited.
        Automatically = eTextBorder_Offset
    }
}
