/*
 * Exposes pad entry stability, an integer setting of routing data objects, as a bindable property.
 * The value is read with GetFromFirstObjectChecked. It is written to every object in
 * DataObjectsUnchecked through the update strategy from PcbPropertiesSharedData, followed by a
 * change notification for the binding.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingPadEntryStabilityViewModel : PropertyViewModelBase<IRoutingPadEntryStabilityDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;

        public RoutingPadEntryStabilityViewModel(IReadOnlyList<IRoutingPadEntryStabilityDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "RoutingPadEntryStability";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // An empty property name signals that all properties changed, so every binding on this
            // view model refreshes.
            OnPropertyChanged(string.Empty);
        }

        protected override bool IsVisibleOverride()
        {
            // The setting is hidden only when the data object is a
            // PcbRoutingInteractiveProcessDataObject in quick routing mode.
            return GetFromFirstObjectChecked(r => !(r is PcbRoutingInteractiveProcessDataObject { IsQuickRouting: true }));
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Besides the label, the Off and Max texts are offered, so searching for either text
            // also finds this property.
            yield return Resources.PadEntryStability;
            yield return Resources.Off;
            yield return Resources.Max;
        }

        public int PadEntryStability
        {
            get => GetFromFirstObjectChecked(r => r.PadEntryStability);
            set
            {
                // No range check happens here, and the integer is passed to the data objects as
                // given.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.PadEntryStability = value, PropertyId, nameof(PadEntryStability));
                OnPropertyChanged(nameof(PadEntryStability));
            }
        }
    }
}
