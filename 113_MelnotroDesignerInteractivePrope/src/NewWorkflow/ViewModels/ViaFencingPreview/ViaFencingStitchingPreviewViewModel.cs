/*
 * Holds the stagger setting for the stitching preview, stored through the base Set helper.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaFencingPreview;

internal class ViaFencingStitchingPreviewViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
{
    private bool stagger;

    public bool Stagger
    {
        get => stagger;
        set => Set(ref stagger, value);
    }
}
