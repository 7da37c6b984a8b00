/*
 * Passes a routing rule's description and command from its wrapper to the view. Both are read from
 * the wrapper on each access, so nothing is cached here.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Routing;

internal class RoutingRuleViewModel : NotifyPropertyChangedBase
{
    private readonly PcbRoutingRulesWrapper routingRulesWrapper;

    public RoutingRuleViewModel(PcbRoutingRulesWrapper routingRulesWrapper)
    {
        this.routingRulesWrapper = routingRulesWrapper;
    }

    public string Description => routingRulesWrapper.Description;
    public ICommand Command => routingRulesWrapper.Command;
}
