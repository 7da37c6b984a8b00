/*
 * Edits the margin border of selected PCB text objects as a length string, acting as a child of a
 * text border mode view model. The getter formats the first object's InvertedTTTextBorder in its
 * measurement system. The setter parses one value per object and writes the values through the
 * shared update strategy under the owner's property id. It then refreshes its own bindings and
 * asks the owner to notify its dependent properties.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using System.Collections.Concurrent;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextMarginBorderViewModel : ViewModelBase<PcbTextDataObject>
    { 
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly LengthValueConverter lengthFormatter;

        public TextMarginBorderViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, TextBorderModeViewModel owner, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
                : base(dataObjects)
        {
            Owner = owner;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;
            this.lengthFormatter = lengthFormatter;
        }

        /// <summary>
        /// Supplies the property id used for recorded edits and handles the dependent-property
        /// notification after each change.
        /// </summary>
        public TextBorderModeViewModel Owner { get; }

        public void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public void Update()
        {
            // An empty property name refreshes every binding on this view model at once.
            RaisePropertyChanged(string.Empty);
        }

        public bool MarginBorderIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.InvertedTTTextBorder);
        }
        /// <summary>
        /// The field is enabled only when no selected text uses Manual spacing. Because All returns
        /// true for an empty sequence, the field stays enabled when no objects are selected.
        /// </summary>
        public bool IsEnabled => DataObjectsChecked.All(text => text.BorderSpaceType != RT_PCB.TTextBorderSpaceType.Manual);

        public IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Text_MarginBorder;
            // The current formatted value is yielded too, so a search can match what the field
            // shows as well as its label.
            yield return MarginBorder;
        }

        public string MarginBorder
        {
            get => GetMarginBorderValueString();
            set => SetMarginBorderValueString(value);
        }
        private string GetMarginBorderValueString()
        {
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.InvertedTTTextBorder, f.MeasurementSystem));
        }

        private void SetMarginBorderValueString(string valueString)
        {
            // A parse failure throws with the converter's message before anything is written.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                                                GetDataObjectsValuesUnchecked(t => t.InvertedTTTextBorder), out var values, out var errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            // Each setter call dequeues one parsed value, so values are matched to objects by the
            // order in which ExecuteUpdate walks them.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.InvertedTTTextBorder = values.Dequeue(), Owner.PropertyId,
                nameof(PcbTextDataObject.InvertedTTTextBorder));
            OnPropertyChanged(nameof(MarginBorder));
            OnPropertyChanged(nameof(MarginBorderIsDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }
}
