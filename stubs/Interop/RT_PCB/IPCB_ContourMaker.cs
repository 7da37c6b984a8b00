// Stand-in for the host's interop interface RT_PCB.IPCB_ContourMaker.
namespace RT_PCB
{
    public interface IPCB_ContourMaker
    {
        IPCB_GeometricPolygon MakeContour(IPCB_Primitive primitive, int expansion, TV6_Layer layer);
    }
}
