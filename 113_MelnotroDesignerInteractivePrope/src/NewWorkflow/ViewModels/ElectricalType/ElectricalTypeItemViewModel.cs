/*
 * Pairs a daisy-chain style with its display label for a combo box; the label is fixed at
 * construction and also returned by ToString, so text-based display shows it.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ElectricalType;

internal class ElectricalTypeItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public ElectricalTypeItemViewModel(TDaisyChainStyle chainStyle, string name) 
    { 
        ChainStyle  = chainStyle; 
        Name        = name; 
    }

    public TDaisyChainStyle ChainStyle { get; }

    public string Name { get; }

    public override string ToString()
    {
        return Name;
    }
}
