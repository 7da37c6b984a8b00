/*
 * Holds the shielding preview settings: row count, stagger and shielding mode. Each setter stores
 * its value through the Set helper of NotifyPropertyChangedBase, so that bound preview views can
 * react.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaFencingPreview;

internal class ViaFencingShieldingPreviewViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
{
    private SmartNumericValue<int> rows;
    private bool stagger;
    private ViaFencingShieldingMode shieldingMode;

    public SmartNumericValue<int> Rows
    {
        get => rows;
        set => Set(ref rows, value);
    }

    public bool Stagger
    {
        get => stagger;
        set => Set(ref stagger, value);
    }

    public ViaFencingShieldingMode ShieldingMode
    {
        get => shieldingMode;
        set => Set(ref shieldingMode, value);
    }
}
