/*
 * Presents the size of PCB center dimensions as a single-line text box property. ValueString
 * delegates to a private getter, which formats Size with the LengthValueConverter in the
 * dimension's measurement system. It also delegates to a private setter, which parses the text and
 * throws ValidationException on failure. On success the setter writes the parsed values one per
 * data object through the update strategy, then raises notifications for the text and its defined
 * flag.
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
    internal class DimensionCenterSizeViewModel : PropertyViewModelBase<PcbCenterDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        public DimensionCenterSizeViewModel(IReadOnlyList<PcbCenterDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        public string Name => Resources.Dimension_CenterSize;

        public string ValueString
        {
            get
            {
                return this.GetValueString();
            }
            set
            {
                this.SetValueString(value);
            }
        }

        public bool ValueIsDefined
        {
            get
            {
                // Computed from the same Size values that SetValueString writes, which is why that
                // setter also notifies this property.
                return this.GetIsPropertyValueDefined(dimension => dimension.Size);
            }
        }

        public override void Update()
        {
            this.RaisePropertyChanged(String.Empty);
        }

        /// <summary>
        /// Always false, so the size is edited as a single line of text.
        /// </summary>
        public bool IsMultiline => false;

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return this.ValueString;
            yield return this.Name;
        }

        public override string PropAutomationId => "Size";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        private string GetValueString()
        {
            // The MeasurementSystem used for formatting is taken from the same dimension whose
            // Size is read.
            return GetFromFirstObjectChecked(dimension => (string)this.lengthFormatter.Convert(dimension.Size, dimension.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // TryConvertBack receives the text, the first object's MeasurementSystem and the
            // current Size values. It returns a queue of values to write.
            if (!this.lengthFormatter.TryConvertBack(
                valueString,
                this.FirstObjectUnchecked.MeasurementSystem,
                this.GetDataObjectsValuesUnchecked(d => d.Size),
                out var values,
                out var errorMessage))
            {
                // Thrown before ExecuteUpdate runs, so text that fails to parse changes no
                // dimension.
                throw new ValidationException(errorMessage);
            }

            this.updateStrategy.ExecuteUpdate(
                this.DataObjectsUnchecked,
                (dimension) =>
                {
                    // Each call takes the next queued value. The queue must hold one entry per
                    // object the strategy visits, in the same order.
                    dimension.Size = values.Dequeue();
                },
                PropertyId,
                "Size",
                true);
            this.OnPropertyChanged(nameof(this.ValueString));
            this.OnPropertyChanged(nameof(this.ValueIsDefined));
            this.InvokeNotifyDependentProperties();
        }
    }
}
