/*
 * Holds one dimension arrow position choice for a simple combo box: the shown name and the
 * TDimensionArrowPosition value it selects, both set once at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;

internal class DimensionArrowPositionItemVIewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public DimensionArrowPositionItemVIewModel(string name, RT_PCB.TDimensionArrowPosition model)
    {
        this.Name = name;
        this.Model = model;
    }

    public string Name { get; }

    public RT_PCB.TDimensionArrowPosition Model { get; }
}
