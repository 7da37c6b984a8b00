/*
 * Holds one leader dimension arrow style choice: the shown name, the PcbLeaderDimensionArrowStyle
 * value and the owning property view model, all set once at construction. Unlike the combo box
 * items beside it, it does not implement ISimpleComboBoxItemPropertyViewModel.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;

internal class DimensionStyleItemViewModel : NotifyPropertyChangedBase
{
    public DimensionStyleItemViewModel(string name, PcbLeaderDimensionArrowStyle model, Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.IPropertyViewModelBase owner)
    {
        this.Name = name;
        this.Model = model;
        this.Owner = owner;
    }

    public string Name { get; }

    public Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.IPropertyViewModelBase Owner { get; }

    public PcbLeaderDimensionArrowStyle Model { get; }
}
