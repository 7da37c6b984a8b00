// Stand-in for the host's interop enum RT_PCB.TCounterHoleDirection.
namespace RT_PCB
{
    public enum TCounterHoleDirection
    {
        Bottom,
        Top,
        eCounterHoleDirection_Bottom,
        eCounterHoleDirection_Top
    }
}
