/*
 * Edits two length values of PCB dimensions, arrow size and arrow length, as text in the
 * dimension's measurement system. Each getter formats the stored number with the shared
 * LengthValueConverter, using the dimension's MeasurementSystem. Each setter parses the text back
 * through TryConvertBack, which also receives the objects' current values, and throws
 * ValidationException if parsing fails. On success the parsed values are written one per data
 * object through the update strategy, and the matching value and defined-flag notifications are
 * raised. The two properties go through the same steps independently of each other.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DimensionArrowStyleViewModel : PropertyViewModelBase<PcbDimensionDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Used by the getters to format stored lengths and by the setters to parse text back into
        /// values.
        /// </summary>
        private readonly LengthValueConverter lengthFormatter;

        public DimensionArrowStyleViewModel(
            IReadOnlyList<PcbDimensionDataObject> dataObjects,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        public bool ArrowSizeIsDefined
        {
            get
            {
                return this.GetIsPropertyValueDefined(dimension => dimension.ArrowSize);
            }
        }

        public string ArrowSize
        {
            get
            {
                // The MeasurementSystem used for formatting comes from the same dimension whose
                // ArrowSize is being formatted.
                return GetFromFirstObjectChecked(dimension => (string)this.lengthFormatter.Convert(dimension.ArrowSize, dimension.MeasurementSystem));
            }
            set
            {
                // Parsing uses the first object's MeasurementSystem for all objects. The current
                // ArrowSize values are passed in alongside the text, and the parsed result comes
                // back as a queue that the lambda below reads.
                if (!this.lengthFormatter.TryConvertBack(
                    value,
                    this.FirstObjectUnchecked.MeasurementSystem,
                    this.GetDataObjectsValuesUnchecked(d => d.ArrowSize),
                    out var valuesInt,
                    out var errorMessage))
                {
                    // Thrown before ExecuteUpdate runs, so text that cannot be parsed leaves every
                    // dimension unchanged.
                    throw new ValidationException(errorMessage);
                }

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    (dimension) =>
                    {
                        // Each call takes the next queued value, so the queue order must match the
                        // order in which the strategy visits DataObjectsUnchecked. With three
                        // objects, three values are consumed.
                        dimension.ArrowSize = valuesInt.Dequeue();
                    },
                    PropertyId,
                    nameof(this.ArrowSize),
                    true);
                // ArrowSizeIsDefined is notified as well, because its result is computed from the
                // same ArrowSize values just written.
                this.OnPropertyChanged(nameof(this.ArrowSize));
                this.OnPropertyChanged(nameof(this.ArrowSizeIsDefined));
                this.InvokeNotifyDependentProperties();
            }
        }

        public bool ArrowLengthIsDefined
        {
            get
            {
                return this.GetIsPropertyValueDefined(dimension => dimension.ArrowLength);
            }
        }

        public string ArrowLength
        {
            get
            {
                return GetFromFirstObjectChecked(dimension => (string)this.lengthFormatter.Convert(dimension.ArrowLength, dimension.MeasurementSystem));
            }
            set
            {
                // Same parse-then-write sequence as ArrowSize, applied to ArrowLength. A parse
                // failure throws before any object is touched.
                if (!this.lengthFormatter.TryConvertBack(
                    value,
                    this.FirstObjectUnchecked.MeasurementSystem,
                    this.GetDataObjectsValuesUnchecked(d => d.ArrowLength),
                    out var valuesInt,
                    out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    (dimension) =>
                    {
                        dimension.ArrowLength = valuesInt.Dequeue();
                    },
                    PropertyId,
                    nameof(this.ArrowLength),
                    true);
                this.OnPropertyChanged(nameof(this.ArrowLength));
                this.OnPropertyChanged(nameof(this.ArrowLengthIsDefined));
                this.InvokeNotifyDependentProperties();
            }
        }

        public override void Update()
        {
            this.RaisePropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Both formatted values and both labels are yielded, so a search can match either a
            // number or a property name.
            yield return this.ArrowLength;
            yield return this.ArrowSize;

            yield return Resources.Dimension_ArrowLength;
            yield return Resources.Dimension_ArrowSize;
        }

        public override string PropAutomationId => "ArrowStyle";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
    }
}
