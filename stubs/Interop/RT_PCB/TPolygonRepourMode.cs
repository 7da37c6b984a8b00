// Stand-in for the host's interop enum RT_PCB.TPolygonRepourMode.
namespace RT_PCB
{
    public enum TPolygonRepourMode
    {
        eNeverRepour,
        ePolygonRepour_ThresholdOnly
    }
}
