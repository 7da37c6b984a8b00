namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;

using Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
/// Shows each net field only when its availability flag allows it. IsBaseNetInfoAvailable is shown
/// when either the diff pair name or the net name is available.
/// </summary>
public class PcbInteractiveProcessNetInfoBehavior : BaseBehavior
{
    public PcbInteractiveProcessNetInfoBehavior(BaseViewModel viewModel) : base(viewModel)
    {
    }

    public override bool GetPropertyVisible(string propertyName)
    {
        switch (propertyName)
        {
            case nameof(PcbInteractiveProcessNetInfoViewModel.DiffPairName):
                // The availability test is shared with PcbNetPrimitiveBehavior, so both panels
                // apply the same rule.
                return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                        base.ViewModel, nameof(PcbInteractiveProcessNetInfoViewModel.IsDiffPairNameAvailable));

            case nameof(PcbInteractiveProcessNetInfoViewModel.NetName):
                return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                    base.ViewModel, nameof(PcbInteractiveProcessNetInfoViewModel.IsNetNameAvailable));

            case nameof(PcbInteractiveProcessNetInfoViewModel.IsBaseNetInfoAvailable):
                return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                    base.ViewModel, nameof(PcbInteractiveProcessNetInfoViewModel.IsDiffPairNameAvailable)) ||
                PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                    base.ViewModel, nameof(PcbInteractiveProcessNetInfoViewModel.IsNetNameAvailable));
        }

        return true;
    }

    public override void UpdateDependentProperties(string propertyName)
    {
        // A change to each of these properties refreshes only that property's own visibility.
        switch (propertyName)
        {
            case nameof(PcbInteractiveProcessNetInfoViewModel.DiffPairName):
                UpdatePropertyVisible(nameof(PcbInteractiveProcessNetInfoViewModel.DiffPairName));
                break;
            case nameof(PcbInteractiveProcessNetInfoViewModel.NetName):
                UpdatePropertyVisible(nameof(PcbInteractiveProcessNetInfoViewModel.NetName));
                break;
            case nameof(PcbInteractiveProcessNetInfoViewModel.IsBaseNetInfoAvailable):
                UpdatePropertyVisible(nameof(PcbInteractiveProcessNetInfoViewModel.IsBaseNetInfoAvailable));
                break;
        }
    }

    public override void SetInitialState()
    {
        UpdatePropertyVisible(nameof(PcbInteractiveProcessNetInfoViewModel.DiffPairName));
        UpdatePropertyVisible(nameof(PcbInteractiveProcessNetInfoViewModel.NetName));
        UpdatePropertyVisible(nameof(PcbInteractiveProcessNetInfoViewModel.IsBaseNetInfoAvailable));
    }
}
