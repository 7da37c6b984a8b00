/*
 * Represents one symbology option in a list: a barcode kind, its display name and the owning view
 * model, all set once in the constructor.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextSymbologyModeItemViewModel : NotifyPropertyChangedBase
{
    public TextSymbologyModeItemViewModel(RT_PCB.TBarcodeKind barCodeKind, string name, TextSymbologyModeViewModel owner)
    {
        BarCodeKind = barCodeKind;
        Name = name;
        Owner = owner;
    }

    public RT_PCB.TBarcodeKind BarCodeKind { get; }
    public string Name { get; }
    public TextSymbologyModeViewModel Owner { get; }
    /// <summary>
    /// Gives the display name, so any place that shows the item as a string shows its name.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }
}
