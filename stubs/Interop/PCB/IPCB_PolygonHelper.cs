// Stand-in for the host's interop helper PCB.IPCB_PolygonHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_PolygonHelper
    {
        public static PolySegment GetState_Segments(IPCB_Polygon polygon, int index) => polygon.GetState_Segments(index);
    }
}
