namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums;
public enum PcbBarCodeKind
{
    Linear,
    QRCode,
    DataMatrix,

    // The names the classic text panel gives the QR code; this model keeps no encoding of its own.
    QrCode = QRCode,
    QR_Code_With_Normal_Encoding = QRCode,
    QR_Code_With_UTF8_Encoding = QRCode
}
