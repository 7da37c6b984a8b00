/*
 * Exposes the propagation delay of selected pads and vias as an editable single-line text box in
 * the properties panel. Reading formats the first checked object's delay with
 * PcbDelayValueConverter in that object's measurement system. Writing parses the text with the
 * first object's measurement system and applies the one parsed value to every held object through
 * the shared update strategy. The row is read-only while the shared data reports primitives as
 * locked.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class PropagationDelayViewModel : PropertyViewModelBase<PcbPrimitiveDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly PcbDelayValueConverter delayFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        private readonly IUpdateStrategy updateStrategy;

        public PropagationDelayViewModel(IReadOnlyList<PcbPrimitiveDataObject> dataObjects, PcbDelayValueConverter delayFormatter, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
        {
            this.delayFormatter = delayFormatter;
            this.propertiesSharedData = propertiesSharedData;

            // Taken once from shared data at construction, so later writes use this captured
            // instance.
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "PropagationDelay";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.PropagationDelay;

        public string ValueString { get => GetValueString(); set => SetValueString(value); }

        public bool ValueIsDefined => GetIsPropertyValueDefined(p => p.PropagationDelay);

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;
        public bool IsMultiline => false;

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string?> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        protected override bool IsVisibleOverride()
        {
            // Visible when at least one checked object is a pad or via, so other primitive kinds
            // in a mixed selection do not hide it.
            bool displayProperty = GetAnySelectedObjectsCanEditPropagationDelay();
            return displayProperty;
        }

        private string GetValueString() => GetFromFirstObjectChecked(f => (string)delayFormatter.Convert(f.PropagationDelay, f.MeasurementSystem));

        private void SetValueString(string valueString)
        {
            // The first object's measurement system is used for all objects; on a parse failure
            // the converter's message is thrown as a ValidationException before anything is
            // written.
            if (!delayFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, out double value, out string errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            // One value is written to every object, e.g. entering a delay with three vias selected
            // sets the same number on all three.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.PropagationDelay = value, PropertyId, nameof(PcbPadDataObject.PropagationDelay));

            // Raised after the write so the text is re-formatted from the stored value and the
            // defined flag is re-read.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }

        private bool GetAnySelectedObjectsCanEditPropagationDelay()
        {
            return DataObjectsChecked.Any(primitive => primitive is PcbPadDataObject or PcbViaDataObject);
        }

    }
}
