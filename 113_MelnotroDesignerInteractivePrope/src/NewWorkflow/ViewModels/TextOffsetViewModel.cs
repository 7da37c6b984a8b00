/*
 * Edits the offset of the text from its inverted rectangle for selected PCB text objects, as a
 * length string under a text border mode view model. Reading formats the first object's
 * TTFOffsetFromInvertedRect in its measurement system. Writing parses one value per object and
 * applies the values through the shared update strategy under the owner's property id. It then
 * refreshes this view model's bindings and has the owner notify dependents.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextOffsetViewModel : ViewModelBase<PcbTextDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly LengthValueConverter lengthFormatter;

        public TextOffsetViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, TextBorderModeViewModel owner, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) 
            : base(dataObjects)
        {
            Owner = owner;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;
            this.lengthFormatter = lengthFormatter;
        }

        public void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }
        public void Update()
        {
            // Raising with an empty name makes every binding on this view model read its value
            // again.
            RaisePropertyChanged(string.Empty);
        }
        public bool TextOffsetIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.TTFOffsetFromInvertedRect);
        }
        public TextBorderModeViewModel Owner { get; }
        /// <summary>
        /// The field is disabled as soon as any selected text uses Margin spacing. This mirrors the
        /// margin border field, which is disabled by Manual spacing.
        /// </summary>
        public bool IsEnabled => DataObjectsChecked.All(text => text.BorderSpaceType != RT_PCB.TTextBorderSpaceType.Margin);
        public IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Text_TextOffset;
            // The formatted current value is searchable as well as the label.
            yield return TextOffset;
        }

        public string TextOffset
        {
            get => GetTextOffsetValueString();
            set => SetTextOffsetValueString(value);
        }

        private string GetTextOffsetValueString()
        {
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.TTFOffsetFromInvertedRect, f.MeasurementSystem));
        }

        private void SetTextOffsetValueString(string valueString)
        {
            // A string the converter rejects raises ValidationException with its message and
            // leaves all objects unchanged.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                                                GetDataObjectsValuesUnchecked(t => t.TTFOffsetFromInvertedRect), out var values, out var errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            // Values come off the queue one per setter call, so their order must follow the order
            // in which ExecuteUpdate visits the objects.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.TTFOffsetFromInvertedRect = values.Dequeue(), Owner.PropertyId,
                nameof(PcbTextDataObject.TTFOffsetFromInvertedRect));
            OnPropertyChanged(nameof(TextOffset));
            OnPropertyChanged(nameof(TextOffsetIsDefined));
            // Notifying dependents is left to the owner, and it happens only after this view
            // model's own bindings are refreshed.
            Owner.InvokeNotifyDependentProperties();
        }
    }
}
