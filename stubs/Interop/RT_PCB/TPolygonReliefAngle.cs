// Stand-in for the host's interop enum RT_PCB.TPolygonReliefAngle.
namespace RT_PCB
{
    public enum TPolygonReliefAngle
    {
        e45Degree,
        e90Degree,
        e0Degree,
        e135Degree,
        ePolReliefAngle45,
        ePolReliefAngle90,
        ePolReliefAngle0,
        ePolReliefAngle135
    }
}
