// Stand-in for the host's interop enum RT_PCB.TPlaneConnectStyle.
namespace RT_PCB
{
    public enum TPlaneConnectStyle
    {
        ePlaneRelief,
        ePlaneDirect,
        ePlaneNoConnect,
        eReliefConnectToPlane,
        eReliefConnect,
        eDirectConnect,
        eNoConnect
    }
}
