// Stand-in for the host's interop enum RT_PCB.TBarcodeRenderMode.
namespace RT_PCB
{
    public enum TBarcodeRenderMode
    {
        eRenderModeMinSingleBarWidth,
        eRenderModeFullBarCodeWidth,
        brmByPixelWidth,
        brmByFullWidth
    }
}
