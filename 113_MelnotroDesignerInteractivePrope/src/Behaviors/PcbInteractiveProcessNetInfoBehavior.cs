/*
 * Shows or hides the net-information fields of an interactive routing process. DiffPairName and
 * NetName each depend on their own availability flag, read through
 * PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable. IsBaseNetInfoAvailable is shown when
 * either of those two flags allows it. Each of the three is refreshed when its own name is passed,
 * and all three are refreshed at initial setup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

public class PcbInteractiveProcessNetInfoBehavior : BaseBehavior
{
    public PcbInteractiveProcessNetInfoBehavior(BaseViewModel viewModel) : base(viewModel)
    {
    }

    public override bool GetPropertyVisible(string propertyName)
    {
        switch (propertyName)
        {
            case nameof(IRoutingNetInfoViewModel.DiffPairName):
                return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                        base.ViewModel, nameof(IRoutingNetInfoViewModel.IsDiffPairNameAvailable));

            case nameof(IRoutingNetInfoViewModel.NetName):
                return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                    base.ViewModel, nameof(IRoutingNetInfoViewModel.IsNetNameAvailable));

            // Visible when at least one of the two flags allows its field; for example,
            // IsNetNameAvailable allowing and IsDiffPairNameAvailable not allowing still gives
            // true.
            case nameof(IRoutingNetInfoViewModel.IsBaseNetInfoAvailable):
                return PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                    base.ViewModel, nameof(IRoutingNetInfoViewModel.IsDiffPairNameAvailable)) ||
                PcbNetPrimitiveBehavior.IsNetInformationPropertyAvailable(
                    base.ViewModel, nameof(IRoutingNetInfoViewModel.IsNetNameAvailable));
        }

        return true;
    }

    public override void UpdateDependentProperties(string propertyName)
    {
        // Each name refreshes only its own row. The combined IsBaseNetInfoAvailable row is
        // refreshed only when its own name is passed, not when DiffPairName or NetName is.
        switch (propertyName)
        {
            case nameof(IRoutingNetInfoViewModel.DiffPairName):
                UpdatePropertyVisible(nameof(IRoutingNetInfoViewModel.DiffPairName));
                break;
            case nameof(IRoutingNetInfoViewModel.NetName):
                UpdatePropertyVisible(nameof(IRoutingNetInfoViewModel.NetName));
                break;
            case nameof(IRoutingNetInfoViewModel.IsBaseNetInfoAvailable):
                UpdatePropertyVisible(nameof(IRoutingNetInfoViewModel.IsBaseNetInfoAvailable));
                break;
        }
    }

    public override void SetInitialState()
    {
        UpdatePropertyVisible(nameof(IRoutingNetInfoViewModel.DiffPairName));
        UpdatePropertyVisible(nameof(IRoutingNetInfoViewModel.NetName));
        UpdatePropertyVisible(nameof(IRoutingNetInfoViewModel.IsBaseNetInfoAvailable));
    }
}
