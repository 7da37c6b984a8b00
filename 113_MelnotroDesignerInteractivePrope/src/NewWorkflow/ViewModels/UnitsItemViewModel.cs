/*
 * Pairs a PCB unit value with its display name as one combo box entry; both are set once in the
 * constructor and never change.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class UnitsItemViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public UnitsItemViewModel(RT_PCB.TUnit units, string name)
    {
        Name = name;
        Units = units;
    }

    #region ISimpleComboBoxItemPropertyViewModel

    public string Name { get; }

    public RT_PCB.TUnit Units { get; }

    #endregion
}
