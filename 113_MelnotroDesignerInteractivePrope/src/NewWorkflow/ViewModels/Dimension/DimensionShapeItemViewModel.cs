/*
 * Holds one dimension shape choice, made of its shown name and TShape value, together with the
 * property view model that owns the list; all three are fixed at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;

internal class DimensionShapeItemViewModel : NotifyPropertyChangedBase
{
    public DimensionShapeItemViewModel(string name, RT_PCB.TShape model, IPropertyViewModelBase owner)
    {
        this.Name = name;
        this.Model = model;
        this.Owner = owner;
    }

    public string Name { get; }
    public IPropertyViewModelBase Owner { get; }

    public RT_PCB.TShape Model { get; }
}
