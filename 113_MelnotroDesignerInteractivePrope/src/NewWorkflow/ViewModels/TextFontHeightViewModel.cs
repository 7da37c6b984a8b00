/*
 * Exposes the text height of one or more selected PCB text objects as an editable string for a
 * single-line text box. Reading formats the first object's height in that object's measurement
 * system. Writing parses the string into one height per object and applies the heights through the
 * shared update strategy. It then raises change notifications for the value and its defined state,
 * and finally notifies dependent properties.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextFontHeightViewModel : PropertyViewModelBase<IPcbTextHeightDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public TextFontHeightViewModel(IReadOnlyList<IPcbTextHeightDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property changed, so all of
            // them read their values again.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);
        }

        public override string PropAutomationId => "TextHeight";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// No other property is listed as depending on the height.
        /// </summary>
        public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

        public string Name => Resources.Text_TextHeight;

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(p => p.TextHeight);

        protected override bool IsReadOnlyOverride()
        {
            // Editing is blocked while the shared data reports the primitive as locked.
            return propertiesSharedData.IsLockPrimitive;
        }

        public bool IsMultiline => false;

        private string GetValueString()
        {
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.TextHeight, f.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // The current heights of every object go to the converter along with the first
            // object's measurement system. If parsing fails, the exception carries the converter's
            // message and no object is changed.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.TextHeight), out Queue<int> values, out string errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            // Each call of the setter dequeues the next parsed value, so the queue must hold one
            // value per object, in the order ExecuteUpdate visits them.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.TextHeight = values.Dequeue(), PropertyId, nameof(IPcbTextHeightDataObject.TextHeight));
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
