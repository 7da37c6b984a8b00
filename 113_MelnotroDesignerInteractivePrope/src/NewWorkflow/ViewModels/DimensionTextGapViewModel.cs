/*
 * Shows the text gap of one or more selected PCB dimensions in a single editable text box. Reading
 * formats the first object's TextGap through the shared LengthValueConverter, in that object's
 * measurement system. Writing parses the text back into one value per object, applies those values
 * through the shared update strategy, and then raises change notifications so the box and its
 * defined flag refresh.
 */
using System;
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionTextGapViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        public DimensionTextGapViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects,
                                         LengthValueConverter lengthFormatter,
                                         PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        #region ISimpleTextBoxPropertyViewModel

        public string Name => Properties.Resources.Dimension_TextGap;

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        /// <summary>
        /// Re-raised by the setter, because writing new TextGap values can change what
        /// GetIsPropertyValueDefined reports for the selection.
        /// </summary>
        public bool ValueIsDefined => GetIsPropertyValueDefined(dimension => dimension.TextGap);

        public override void Update()
        {
            // An empty property name is the INotifyPropertyChanged convention for "every property
            // changed", so bindings re-read ValueString, ValueIsDefined and the rest.
            RaisePropertyChanged(string.Empty);
        }

        public bool IsMultiline => false;

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return ValueString;
            yield return Properties.Resources.Dimension_TextGap;
        }
        #endregion

        public override string PropAutomationId => "TextGap";

        #region IReleasableViewModel

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        #endregion IReleasableViewModel

        public override Guid[] DependentPropertiesIds => [];

        #region Private methods

        private string GetValueString()
        {
            return GetFromFirstObjectChecked(dimension => (string)lengthFormatter.Convert(dimension.TextGap, dimension.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // The converter parses with the first object's measurement system but receives every
            // current TextGap value, and it produces a queue of new values. On failure, a
            // ValidationException carries its message, and no object is touched because the throw
            // comes before the update.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.TextGap), out var values, out string errorString))
            {
                throw new ValidationException(errorString);
            }

            // Each call of the lambda dequeues the next value, so the queue is consumed in the
            // order ExecuteUpdate visits DataObjectsUnchecked and must hold an entry for each
            // object visited.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                dimension => dimension.TextGap = values.Dequeue(),
                PropertyId, nameof(PcbDimensionDataObject.TextGap));

            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));

            InvokeNotifyDependentProperties();
        }
        #endregion Private methods

    }
}
