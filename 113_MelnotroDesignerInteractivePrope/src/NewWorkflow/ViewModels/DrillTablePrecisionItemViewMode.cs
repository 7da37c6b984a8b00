/*
 * Holds one precision choice: the digit count written back to the drill table, its display label,
 * and the owning property view model.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DrillTablePrecisionItemViewMode : NotifyPropertyChangedBase
    {
        public IPropertyViewModelBase Owner { get; }
        public string Name { get; }
        public int Value { get; }

        public DrillTablePrecisionItemViewMode(int value, string name, IPropertyViewModelBase owner)
        {
            Owner = owner;
            Name = name;
            Value = value;
        }
    }
}
