// Stand-in for the host's interop enum RT_PCB.TCounterHoleType.
namespace RT_PCB
{
    public enum TCounterHoleType
    {
        eCounterHoleType_Counterbore,
        eCounterHoleType_Countersink
    }
}
