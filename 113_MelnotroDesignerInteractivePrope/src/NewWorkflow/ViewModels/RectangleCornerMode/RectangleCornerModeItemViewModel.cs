/*
 * Pairs a display name with a rectangle corner mode value, so a simple combo box can show the name
 * while the chosen item carries its mode; both are fixed at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RectangleCornerMode;

internal class RectangleCornerModeItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public RectangleCornerModeItemViewModel(string name, RT_PCB.TPlaceRectangleCornerMode cornerMode)
    {
        Name = name;
        CornerMode = cornerMode;
    }

    public string Name { get; }

    public RT_PCB.TPlaceRectangleCornerMode CornerMode { get; }

    /// <summary>
    /// Returning Name lets a control that falls back to ToString show the label instead of the type
    /// name.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }
}
