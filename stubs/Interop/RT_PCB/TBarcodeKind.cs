// Stand-in for the host's interop enum RT_PCB.TBarcodeKind.
namespace RT_PCB
{
    public enum TBarcodeKind
    {
        eBarCodeKind_Code39,
        eBarCodeKind_Code128,
        eBarCodeKind_DataMatrix,
        eBarCodeKind_QRcode,
        eBarcodeKind_Code128,
        eBarcodeKind_Code39,
        eBarcodeKind_QRcode,
        eBarcodeKind_DataMatrix,
        bkDataMatrix,
        bkQR,
        eBarCode_Aztec,
        eBarCode_QR
    }
}
