/*
 * Binds a check box to the EnablePinSwapping flag of the selected PCB components, mirroring the
 * part-swapping property. The getter and the defined check read from the data objects through the
 * base class. The setter routes the change for the whole selection through the shared update
 * strategy and then raises notifications. Edits are blocked while the shared data reports
 * primitives as locked.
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
    internal class ComponentEnablePinSwappingViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleCheckBoxPropertyViewModel
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public ComponentEnablePinSwappingViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            // Cached at construction from the shared data, like the other PCB property view models
            // that write values.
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

        public override string PropAutomationId => "ComponentEnablePinSwapping";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.EnablePinSwapping;

        public bool Value
        {
            get => GetFromFirstObjectChecked(f => f.EnablePinSwapping);
            set
            {
                // The lambda assigns the captured new value to each component it receives. The
                // field name passed along identifies which data member changes.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                    component => component.EnablePinSwapping = value,
                    PropertyId,
                    nameof(PcbComponentDataObject.EnablePinSwapping));
                OnPropertyChanged(nameof(Value));
                // The defined state is raised with the value because a write can change both, and
                // the view binds to each separately.
                OnPropertyChanged(nameof(ValueIsDefined));
                // Runs after the data change so that dependents see the new value.
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.EnablePinSwapping);
    }
}
