/*
 * Presents the geometry of one selected PCB bend line as editable text: start and stop
 * coordinates, angle, length and fold index. Each getter reads the single bend and formats the
 * value with a converter tied to the bend's measurement system. Each setter parses the text back,
 * throws ValidationException on bad input, passes the change to the shared update strategy and
 * then raises a change notification. Update refreshes every binding at once, and
 * GetSearchableStrings exposes both the labels and the current values for searching.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BendLinePropertiesViewModel : PropertyViewModelBase<PcbBendDataObject>
    {
        /// <summary>
        /// Taken from the shared properties data, so edits go through the same strategy instance as
        /// the other bend view models built from that data.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Formats and parses the integer coordinate and length values; Angle alone uses
        /// doubleConverter instead.
        /// </summary>
        private readonly LengthValueConverter lengthFormatter;
        private readonly SmartNumericDoubleConverter doubleConverter;

        public BendLinePropertiesViewModel(IReadOnlyList<PcbBendDataObject> dataObjects, LengthValueConverter lengthFormatter, SmartNumericDoubleConverter doubleConverter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
            this.doubleConverter = doubleConverter;

            // Exactly one bend is accepted; an empty list or a multi-selection both throw, so the
            // accessors below can rely on the first object.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("Bend cannot be multiselected");
            }
        }

        public override void Update()
        {
            // An empty property name is the INotifyPropertyChanged signal that every property
            // changed, so this one call refreshes all seven values.
            RaisePropertyChanged(string.Empty);
        }

        public string StartX
        {
            // Reads through the checked first-object accessor and converts the stored integer to
            // display text in the bend's own measurement system.
            get => GetFromFirstObjectChecked(bend => (string)lengthFormatter.Convert(bend.StartX, bend.MeasurementSystem));
            set
            {
                // Parsing uses the same measurement system as the display, and the current StartX
                // is passed in with the text; on failure the converter's message becomes the
                // validation error and nothing is written.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.StartX, out int intValue, out string messageString))
                {
                    throw new ValidationException(messageString);
                }

                // The lambda captures the parsed intValue, so the strategy applies exactly that
                // number to each object in the selection, tagged with this property's id and name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.StartX = intValue, PropertyId, nameof(StartX));

                // Raised only after ExecuteUpdate returns; if the update throws, no change
                // notification is sent.
                OnPropertyChanged(nameof(StartX));
            }
        }

        public string StartY
        {
            get => GetFromFirstObjectChecked(bend => (string)lengthFormatter.Convert(bend.StartY, bend.MeasurementSystem));
            set
            {
                // Same parse, validate, update and notify sequence as StartX, applied to the Y
                // coordinate.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.StartY, out int intValue, out string messageString))
                {
                    throw new ValidationException(messageString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.StartY = intValue, PropertyId, nameof(StartY));

                OnPropertyChanged(nameof(StartY));
            }
        }

        public string StopX
        {
            get => GetFromFirstObjectChecked(bend => (string)lengthFormatter.Convert(bend.StopX, bend.MeasurementSystem));
            set
            {
                // Stop coordinates follow the same pattern; a rejected StopX leaves StopY and the
                // start point untouched.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.StopX, out int intValue, out string messageString))
                {
                    throw new ValidationException(messageString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.StopX = intValue, PropertyId, nameof(StopX));

                OnPropertyChanged(nameof(StopX));
            }
        }

        public string StopY
        {
            get => GetFromFirstObjectChecked(bend => (string)lengthFormatter.Convert(bend.StopY, bend.MeasurementSystem));
            set
            {
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.StopY, out int intValue, out string messageString))
                {
                    throw new ValidationException(messageString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.StopY = intValue, PropertyId, nameof(StopY));

                OnPropertyChanged(nameof(StopY));
            }
        }

        public string Angle
        {
            // Angle is a double, so it goes through doubleConverter, which still receives the
            // measurement system when formatting.
            get => GetFromFirstObjectChecked(bend => (string)doubleConverter.Convert(bend.Angle, bend.MeasurementSystem));
            set
            {
                // Unlike the length setters, parsing takes only the text and the current angle,
                // with no measurement system.
                if (!doubleConverter.TryConvertBack(value, FirstObjectUnchecked.Angle, out double doubleValue, out string messageString))
                {
                    throw new ValidationException(messageString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.Angle = doubleValue, PropertyId, nameof(Angle));

                OnPropertyChanged(nameof(Angle));
            }
        }

        public string Length
        {
            get => GetFromFirstObjectChecked(bend => (string)lengthFormatter.Convert(bend.Length, bend.MeasurementSystem));
            set
            {
                // Length is stored as an integer like the coordinates and parsed by the same
                // length converter.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.Length, out int intValue, out string messageString))
                {
                    throw new ValidationException(messageString);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.Length = intValue, PropertyId, nameof(Length));

                OnPropertyChanged(nameof(Length));
            }
        }

        public string FoldIndex
        {
            get => GetFromFirstObjectChecked(bend => bend.FoldIndex.ToString());
            set
            {
                // FoldIndex is a plain integer with no units and is parsed by int.TryParse under
                // the current culture, so "3" is accepted while "3.5" or an empty string fails
                // with the generic invalid-input message.
                if (!int.TryParse(value, out int intValue))
                {
                    throw new ValidationException(Resources.InputValueIsInvalidError);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, (bend) => bend.FoldIndex = intValue, PropertyId, nameof(FoldIndex));

                OnPropertyChanged(nameof(FoldIndex));
            }
        }

        /// <summary>
        /// Static section labels come first, then the formatted current values, so a search can
        /// match either a caption or the displayed number text.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Bend_LineStart;
            yield return Resources.Bend_LineEnd;
            yield return Resources.Bend_LineAngle;
            yield return Resources.Bend_LineLength;
            yield return Resources.Bend_LineFoldIndex;
            yield return StartX;
            yield return StartY;
            yield return StopX;
            yield return StopY;
            yield return Angle;
            yield return Length;
            yield return FoldIndex;
        }

        public override string PropAutomationId => "BendLine";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// No other property is listed as depending on the bend line.
        /// </summary>
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
    }
}
