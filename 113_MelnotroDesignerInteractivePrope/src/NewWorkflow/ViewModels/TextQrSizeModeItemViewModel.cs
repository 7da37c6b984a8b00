/*
 * Holds one entry of the QR size-mode list: a barcode render mode, its display name, and the
 * TextQrSizeModeViewModel that created it. All three values are set in the constructor and exposed
 * read-only.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    class TextQrSizeModeItemViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
    {
        public TextQrSizeModeItemViewModel(TBarcodeRenderMode barcodeRenderMode,
                                           string name,
                                           TextQrSizeModeViewModel owner)
        {
            BarcodeRenderMode = barcodeRenderMode;
            Name = name;
            Owner = owner;
        }

        public TBarcodeRenderMode BarcodeRenderMode { get; }
        public string Name { get; }
        public TextQrSizeModeViewModel Owner { get; }
    }
}
