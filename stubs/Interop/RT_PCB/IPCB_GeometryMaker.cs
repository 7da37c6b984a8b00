// Stand-in for the host's interop interface RT_PCB.IPCB_GeometryMaker: outlines of board objects.
namespace RT_PCB
{
    public interface IPCB_GeometryMaker
    {
        IPCB_GeometricPolygon MakeTextGeometry(IPCB_Text text);
    }
}
