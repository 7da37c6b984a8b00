// Stand-in for the host's interop enum RT_PCB.TCopperSide.
namespace RT_PCB
{
    public enum TCopperSide
    {
        eCopperSide_Both,
        eCopperSide_Bottom,
        eCopperSide_Top
    }
}
