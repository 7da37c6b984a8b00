/*
 * Shows the end point of PCB dimensions as a pair of text boxes, with Value0 bound to X2 and
 * Value1 bound to Y2. Each coordinate has a private getter that formats the stored value with the
 * LengthValueConverter in the dimension's measurement system. Each also has a private setter that
 * parses the text, throws ValidationException if parsing fails, and otherwise writes one parsed
 * value per data object through the update strategy. Editing one coordinate leaves the other
 * untouched, and only the edited value and its defined flag are notified. Update refreshes both at
 * once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionEndPointViewModel : PropertyViewModelBase<PcbOriginalDimensionDataObject>, ISimpleDoubleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        public DimensionEndPointViewModel(IReadOnlyList<PcbOriginalDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        public override void Update()
        {
            this.RaisePropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Both coordinate strings and the label are yielded, so a search for either number
            // finds this property.
            yield return this.Value0;
            yield return this.Value1;
            yield return this.Name;
        }

        public override string PropAutomationId => "EndPoint";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Resources.Dimension_EndPoint;

        /// <summary>
        /// Text for X2 in display units; assigning to it parses the text and writes it through
        /// SetValue0String.
        /// </summary>
        public string Value0
        {
            get
            {
                return this.GetValue0String();
            }
            set
            {
                this.SetValue0String(value);
            }
        }

        public bool Value0IsDefined
        {
            get
            {
                return this.GetIsPropertyValueDefined(dimension => dimension.X2);
            }
        }

        public string Value1
        {
            get
            {
                return this.GetValue1String();
            }
            set
            {
                this.SetValue1String(value);
            }
        }

        public bool Value1IsDefined
        {
            get
            {
                return this.GetIsPropertyValueDefined(dimension => dimension.Y2);
            }
        }

        /// <summary>
        /// Separate automation ids for the two text boxes, distinct from the EndPoint id used for
        /// the whole property.
        /// </summary>
        public string PropAutomationId0 => "EndPointX";

        public string PropAutomationId1 => "EndPointY";

        /// <summary>
        /// Always true, so the Y box stays editable alongside the X box.
        /// </summary>
        public bool IsValue1Enabled => true;

        private string GetValue0String()
        {
            // Formats X2 using the MeasurementSystem of the same dimension it was read from.
            return GetFromFirstObjectChecked(dimension => (string)this.lengthFormatter.Convert(dimension.X2, dimension.MeasurementSystem));
        }

        private void SetValue0String(string valueString)
        {
            // The first object's MeasurementSystem is used to parse the text for all objects, and
            // their current X2 values are passed in alongside the text.
            if (!this.lengthFormatter.TryConvertBack(
                valueString,
                this.FirstObjectUnchecked.MeasurementSystem,
                this.GetDataObjectsValuesUnchecked(d => d.X2),
                out var values,
                out var errorMessage))
            {
                // Thrown before any write, so invalid text leaves X2 unchanged on every dimension.
                throw new ValidationException(errorMessage);
            }

            this.updateStrategy.ExecuteUpdate(
                this.DataObjectsUnchecked,
                (dimension) =>
                {
                    // One queued value is consumed per call, so the queue order must match the
                    // order in which the strategy visits DataObjectsUnchecked.
                    dimension.X2 = values.Dequeue();
                },
                PropertyId,
                "X2",
                true);
            // Only the X-side notifications are raised here, because this write changes only X2.
            this.OnPropertyChanged(nameof(this.Value0));
            this.OnPropertyChanged(nameof(this.Value0IsDefined));
            this.InvokeNotifyDependentProperties();
        }

        private string GetValue1String()
        {
            return GetFromFirstObjectChecked(dimension => (string)this.lengthFormatter.Convert(dimension.Y2, dimension.MeasurementSystem));
        }

        private void SetValue1String(string valueString)
        {
            // Mirrors SetValue0String for Y2. It parses with the first object's measurement
            // system, throws on failure, and then dequeues one value per object.
            if (!this.lengthFormatter.TryConvertBack(
                valueString,
                this.FirstObjectUnchecked.MeasurementSystem,
                this.GetDataObjectsValuesUnchecked(d => d.Y2),
                out var values,
                out var errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            this.updateStrategy.ExecuteUpdate(
                this.DataObjectsUnchecked,
                (dimension) =>
                {
                    dimension.Y2 = values.Dequeue();
                },
                PropertyId,
                "Y2",
                true);
            this.OnPropertyChanged(nameof(this.Value1));
            this.OnPropertyChanged(nameof(this.Value1IsDefined));
            this.InvokeNotifyDependentProperties();
        }
    }
}
