// Stand-in for the host's interop enum RT_PCB.TBarcodeRenderMode.
namespace RT_PCB
{
    // A barcode is sized by its smallest bar (pixel) or by its full width; the files name each mode
    // under several names, which are names of one value here.
    public enum TBarcodeRenderMode
    {
        eRenderModeMinSingleBarWidth,
        eRenderModeFullBarCodeWidth,
        brmByPixelWidth = eRenderModeMinSingleBarWidth,
        brmByFullWidth = eRenderModeFullBarCodeWidth,
        Normal = eRenderModeMinSingleBarWidth,
        Combined = eRenderModeFullBarCodeWidth
    }
}
