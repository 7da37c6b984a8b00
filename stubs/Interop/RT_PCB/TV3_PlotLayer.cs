// Stand-in for the host's interop enum RT_PCB.TV3_PlotLayer.
namespace RT_PCB
{
    public enum TV3_PlotLayer
    {
        eV3_TopLayerPlot,
        eV3_BottomPadMasterPlot
    }
}
