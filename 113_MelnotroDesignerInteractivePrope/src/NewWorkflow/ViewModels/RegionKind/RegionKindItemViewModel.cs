/*
 * Pairs a region kind value with a display name so that a combo box can list region kinds. Both
 * values are fixed at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RegionKind;

internal class RegionKindItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public RegionKindItemViewModel(TRegionKind regionKind, string name)
    {
        RegionKind = regionKind;
        Name = name;       
    }

    public TRegionKind RegionKind { get; }
    public string Name { get; }

    /// <summary>
    /// Returning the name lets a control that shows an item as plain text display the label.
    /// </summary>
    public override string ToString() => Name;
}
