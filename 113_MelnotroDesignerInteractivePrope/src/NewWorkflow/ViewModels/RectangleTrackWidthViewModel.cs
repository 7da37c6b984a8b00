/*
 * Exposes a rectangle's track line width as a single-line text box for one or more rectangle tool
 * data objects in the PCB properties panel. The getter formats LineWidth with LengthValueConverter
 * in the object's measurement system. The setter parses the text against every object's current
 * LineWidth, writes one value per object through the shared update strategy, and notifies the text
 * and its defined flag. The field is read-only while the shared data marks the primitive as
 * locked.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RectangleTrackWidthViewModel : PropertyViewModelBase<PcbRectangleToolDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public RectangleTrackWidthViewModel(IReadOnlyList<PcbRectangleToolDataObject> dataObjects,
            LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        /// <summary>
        /// An empty property name signals that all properties changed, which forces bindings to
        /// refresh ValueString, ValueIsDefined and the rest.
        /// </summary>
        public override void Update() =>
            OnPropertyChanged(string.Empty);
        protected override IEnumerable<string?> GetSearchableStrings() =>
            SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);

        public override string PropAutomationId => "TrackWidth";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => [];
        public string Name =>
            Properties.Resources.Rectangle_TrackWidth;

        public string? ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        public bool ValueIsDefined =>
            GetIsPropertyValueDefined<int>(p=>p.LineWidth);

        protected override bool IsReadOnlyOverride()
        {
            return this.propertiesSharedData.IsLockPrimitive;
        }

        public bool IsMultiline => false;

        private string? GetValueString() =>
            GetFromFirstObjectChecked<string>(f => lengthFormatter.Convert(f.LineWidth, f.MeasurementSystem)!);

        private void SetValueString(string? valueString)
        {
            // A failed parse throws ValidationException with the converter's error text before any
            // object is touched.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(r => r.LineWidth), out var values, out var error))
            {
                throw new ValidationException(error!);
            }

            // The lambda dequeues one converted value per call, pairing values with objects in the
            // order ExecuteUpdate walks DataObjectsUnchecked.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                p => p.LineWidth = values.Dequeue(), PropertyId, nameof(PcbRectangleToolDataObject.LineWidth));
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
