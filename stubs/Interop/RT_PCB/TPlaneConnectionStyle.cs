// Stand-in for the host's interop enum RT_PCB.TPlaneConnectionStyle.
namespace RT_PCB
{
    public enum TPlaneConnectionStyle
    {
        ePlaneConnect_NoConnect,
        ePlaneConnect_Relief,
        ePlaneConnect_Direct,
        ePlaneReliefConnect
    }
}
