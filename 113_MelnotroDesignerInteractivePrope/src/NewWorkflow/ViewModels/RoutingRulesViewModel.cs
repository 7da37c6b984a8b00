/*
 * Lists the routing rules held by the first data object as RoutingRuleViewModel wrappers in
 * AvailableRules. The list is rebuilt in the constructor and again on each Update, which then
 * raises a blanket change notification. Search matches the Name label and each rule's Description.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Routing;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingRulesViewModel : PropertyViewModelBase<IRoutingRulesDataObject>
    {
        public RoutingRulesViewModel(IReadOnlyList<IRoutingRulesDataObject> dataObjects)
            : base(dataObjects)
        {
            UpdateRules();
        }

        public ObservableCollectionEx<RoutingRuleViewModel> AvailableRules { get; } = [];

        public override string PropAutomationId { get; } = "RoutingRules";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds { get; } = [];

        public override void Update()
        {
            UpdateRules();
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Name;

            foreach (var rule in AvailableRules)
            {
                yield return rule.Description;
            }
        }

        private void UpdateRules()
        {
            // Only the first data object's rules are wrapped. Each call builds new
            // RoutingRuleViewModel instances in place of the old ones.
            AvailableRules.ReplaceAllSuppressChangeEvents(FirstObjectUnchecked.AvailableRules.Select(r => new RoutingRuleViewModel(r)));
        }
    }
}
