using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

/// <summary>
/// One entry of the via-shielding mode list: the mode and its display name.
/// </summary>
internal class ViaFencingShieldingModeItemViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public ViaFencingShieldingModeItemViewModel(ViaFencingShieldingMode viaShieldingMode, string name)
    {
        ViaShieldingMode = viaShieldingMode;
        Name = name;
    }

    public string Name { get; }

    public ViaFencingShieldingMode ViaShieldingMode { get; }
}
