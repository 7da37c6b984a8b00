// Stand-in for the host's interop enum RT_PCB.TPolySegmentType.
namespace RT_PCB
{
    public enum TPolySegmentType
    {
        ePolySegmentLine
    }
}
