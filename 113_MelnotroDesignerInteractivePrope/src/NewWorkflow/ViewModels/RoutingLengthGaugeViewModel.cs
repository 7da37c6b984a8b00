/*
 * Exposes one routing option, whether the length gauge is shown, as a bindable boolean over a list
 * of data objects. The value is read through GetFromFirstObjectChecked. It is written through the
 * update strategy taken from PcbPropertiesSharedData, which receives every object in
 * DataObjectsUnchecked, and a change notification then refreshes the binding.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingLengthGaugeViewModel : PropertyViewModelBase<IRoutingLengthGaugeDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;

        public RoutingLengthGaugeViewModel(IReadOnlyList<IRoutingLengthGaugeDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "RoutingLengthGauge";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // An empty property name is the INotifyPropertyChanged convention for "all properties
            // changed", so every binding on this view model re-reads its value.
            OnPropertyChanged(string.Empty);
        }

        protected override bool IsVisibleOverride()
        {
            // The option is hidden only for a PcbRoutingInteractiveProcessDataObject in quick
            // routing mode. Any other data object type keeps it visible.
            return GetFromFirstObjectChecked(r => !(r is PcbRoutingInteractiveProcessDataObject { IsQuickRouting: true }));
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Shortcut_LengthGauge;
            yield return Resources.ShowLengthGauge;
        }

        public bool ShowLengthGauge
        {
            get => GetFromFirstObjectChecked(r => r.ShowLengthGauge);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.ShowLengthGauge = value, PropertyId, nameof(ShowLengthGauge));
                OnPropertyChanged(nameof(ShowLengthGauge));
            }
        }
    }
}
