namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TextQrMode
{
    /// <summary>
    /// Describes type of bar codes available.
    /// </summary>
    public enum BarCodeKind
    {
        /// <summary>
        /// Linear is declared first, so it is the default BarCodeKind.
        /// </summary>
        Linear,
        QRCode,
        DataMatrix
    }
}
