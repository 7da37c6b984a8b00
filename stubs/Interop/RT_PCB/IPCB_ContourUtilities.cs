// Stand-in for the host's interop interface RT_PCB.IPCB_ContourUtilities.
namespace RT_PCB
{
    public interface IPCB_ContourUtilities
    {
        bool GeometricPolygonsTouch(IPCB_GeometricPolygon polygon1, IPCB_GeometricPolygon polygon2);
    }
}
