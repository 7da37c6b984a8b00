/*
 * Holds one dimension precision choice for a simple combo box: the shown name and the integer
 * precision it stands for, both fixed at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;

internal class DimensionPrecisionItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public DimensionPrecisionItemViewModel(string name, int model)
    {
        this.Name = name;
        this.Model = model;
    }

    public string Name { get; }

    public int Model { get; }
}
