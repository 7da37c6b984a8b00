namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums;
public enum PcbBarCodeKind
{
    Linear,
    QRCode,
    DataMatrix
}
