// Stand-in for the host's interop helper PCB.IPCB_ContourMakerHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_ContourMakerHelper
    {
        public static IPCB_GeometricPolygon MakeContour(IPCB_ContourMaker maker, IPCB_Primitive primitive, int expansion, TV6_Layer layer) => maker.MakeContour(primitive, expansion, layer);
    }
}
