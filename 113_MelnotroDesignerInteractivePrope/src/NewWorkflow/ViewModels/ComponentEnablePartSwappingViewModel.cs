/*
 * Binds a check box to the EnablePartSwapping flag of the selected PCB components. Reads come from
 * the data objects through the base class. A write hands the whole selection and a setter lambda
 * to the update strategy taken from the shared data. The view model then raises notifications for
 * the value, its defined state and any dependent properties, in that order. The box is read-only
 * while the shared data reports primitives as locked.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ComponentEnablePartSwappingViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleCheckBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public ComponentEnablePartSwappingViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            // The strategy reference is read once here and kept, so every write for this view
            // model goes through the same instance.
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        public override string PropAutomationId => "ComponentEnablePartSwapping";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.EnablePartSwapping;

        public bool Value
        {
            get => GetFromFirstObjectChecked(f => f.EnablePartSwapping);
            set
            {
                // The whole selection is supplied rather than the first object, together with the
                // property id and the data field name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    component => component.EnablePartSwapping = value,
                    PropertyId,
                    nameof(PcbComponentDataObject.EnablePartSwapping));
                OnPropertyChanged(nameof(Value));
                // ValueIsDefined is re-announced with Value because both read the same
                // EnablePartSwapping field.
                OnPropertyChanged(nameof(ValueIsDefined));
                // Dependents are notified last, after the data and this property's own
                // notifications are up to date.
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.EnablePartSwapping);
    }
}
