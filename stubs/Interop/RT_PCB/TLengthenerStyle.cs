// Stand-in for the host's interop enum RT_PCB.TLengthenerStyle.
namespace RT_PCB
{
    public enum TLengthenerStyle
    {
        e90Degree,
        e45Degree,
        eRound,
        eMiter
    }
}
