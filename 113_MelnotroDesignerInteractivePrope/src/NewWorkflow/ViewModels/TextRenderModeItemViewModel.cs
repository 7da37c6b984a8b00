/*
 * Holds one fixed barcode render mode choice: the mode value, its display name and the owning view
 * model. All three are set by the constructor and exposed read-only.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextRenderModeItemViewModel : NotifyPropertyChangedBase
{
    public TextRenderModeItemViewModel(RT_PCB.TBarcodeRenderMode barcodeRenderMode, string name, TextRenderModeViewModel owner)
    {
        BarcodeRenderMode = barcodeRenderMode;
        Name = name;
        Owner = owner;
    }

    public RT_PCB.TBarcodeRenderMode BarcodeRenderMode { get; }
    public string Name { get; }
    public TextRenderModeViewModel Owner { get; }
}
