/*
 * Pairs a differential pair gap mode with a display name so that a combo box can list gap modes.
 * The item never changes after construction and shows as its name.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.RoutingDiffPairGap;

internal class RoutingDiffPairGapItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public RoutingDiffPairGapItemViewModel(TRoutingDiffPairGapMode gapMode, string name)
    {
        GapMode = gapMode;
        Name = name;
    }

    public TRoutingDiffPairGapMode GapMode { get; }
    public string Name { get; }
    public override string ToString() => Name;

}
