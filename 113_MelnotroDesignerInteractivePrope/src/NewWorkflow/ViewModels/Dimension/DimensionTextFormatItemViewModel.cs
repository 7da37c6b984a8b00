/*
 * Holds one dimension text format choice for a simple combo box: the shown name and the string
 * value it selects, both fixed at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;

internal class DimensionTextFormatItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public DimensionTextFormatItemViewModel(string name, string value)
    {
        this.Name = name;
        this.Value = value;
    }

    public string Name { get; }

    public string Value { get; }
}
