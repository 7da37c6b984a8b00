// Stand-in for the host's interop enum RT_PCB.TPlaneDrawMode.
namespace RT_PCB
{
    public enum TPlaneDrawMode
    {
        ePlaneDraw_OutlinedLayerColored,
        ePlaneDraw_OutlinedNetColored,
        ePlaneDraw_SolidNetColored
    }
}
