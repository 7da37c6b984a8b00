// Stand-in for the host's interop enum RT_PCB.TBarcodeKind.
namespace RT_PCB
{
    // The files name each symbology under several names, which are names of one value here.
    public enum TBarcodeKind
    {
        eBarCodeKind_Code39,
        eBarCodeKind_Code128,
        eBarCodeKind_DataMatrix,
        eBarCodeKind_QRcode,
        eBarCode_Aztec,
        eBarcodeKind_Code128 = eBarCodeKind_Code128,
        eBarcodeKind_Code39 = eBarCodeKind_Code39,
        eBarcodeKind_QRcode = eBarCodeKind_QRcode,
        eBarcodeKind_DataMatrix = eBarCodeKind_DataMatrix,
        bkDataMatrix = eBarCodeKind_DataMatrix,
        bkQR = eBarCodeKind_QRcode,
        eBarCode_QR = eBarCodeKind_QRcode,
        Code39 = eBarCodeKind_Code39,
        Code128 = eBarCodeKind_Code128,
        DataMatrix = eBarCodeKind_DataMatrix,
        QR = eBarCodeKind_QRcode
    }
}
