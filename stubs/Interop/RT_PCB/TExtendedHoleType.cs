// Stand-in for the host's interop enum RT_PCB.TExtendedHoleType.
namespace RT_PCB
{
    public enum TExtendedHoleType
    {
        eRoundHole,
        eSquareHole,
        eSlotHole,
        eHoleSquare,
        eHoleSlot,
        eExHolePadViaHoles,
        eExtendedHoleRound,
        eExtendedHoleSlot,
        eExtendedHoleSquare,
        eHoleType_Elongated,
        eHoleType_Rounded,
        eRectangular,
        eRound,
        eRoundedHoleMode,
        eSlot,
        eSlotHoleMode,
        eSquareHoleMode,
        ehtRound,
        ehtSlot,
        ehtSquare
    }
}
