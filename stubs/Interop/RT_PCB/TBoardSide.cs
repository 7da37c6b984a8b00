// Stand-in for the host's interop enum RT_PCB.TBoardSide.
namespace RT_PCB
{
    public enum TBoardSide
    {
        eBoardSide_Bottom,
        eBoardSide_Top
    }
}
