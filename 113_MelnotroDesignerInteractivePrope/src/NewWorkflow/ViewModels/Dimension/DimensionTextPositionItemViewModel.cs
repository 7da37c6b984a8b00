/*
 * Holds one dimension text position choice for a simple combo box: the shown name and the
 * TDimensionTextPosition value it selects, both set once at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;

internal class DimensionTextPositionItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public DimensionTextPositionItemViewModel(string name, RT_PCB.TDimensionTextPosition model)
    {
        this.Name = name;
        this.Model = model;
    }

    public string Name { get; }

    public RT_PCB.TDimensionTextPosition Model { get; }
}
