/*
 * Presents the shielding settings of a selected set of via-shielding data objects as bindable
 * properties, reading each displayed value from the first object and writing edits to every object
 * in the set. Length values are stored as integers and shown as text through the length converter,
 * using the first object's measurement system in both directions. Every setter follows the same
 * order: convert and validate the input, apply it through the shared update strategy, then raise
 * change notifications for the value, its defined flag and any dependent properties. Search
 * support yields both the field labels and the current formatted values.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Melnotro.Designer.InteractiveProperties.Common;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

    /// <summary>
    /// Edits shielding parameters across the list of data objects handed to the base class; the
    /// base supplies the first-object reads, defined flags and notification helpers used here.
    /// </summary>
    internal class ShieldingParametersViewModel :
        PropertyViewModelBase<IPcbViaShieldingDataObject>
    {
        #region Fields

        /// <summary>
        /// Taken from the shared properties data, so every setter sends its writes through it
        /// together with PropertyId and the property name.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;

        /// <summary>
        /// Turns stored integer lengths into display text for a given measurement system, and
        /// parses text back into integers.
        /// </summary>
        private LengthValueConverter lengthFormatter;

        #endregion

        #region Constructors

        public ShieldingParametersViewModel(
                IReadOnlyList<IPcbViaShieldingDataObject> dataObjects,
                LengthValueConverter lengthFormatter,
                PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;

            // A null propertiesSharedData throws here, because the constructor reads a member from
            // it.
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        #endregion

        #region Stagger alternate rows

        /// <summary>
        /// The flag is computed by the base helper from the Stagger selector; setters raise it
        /// together with the value so that bound views evaluate it again.
        /// </summary>
        public bool StaggerIsDefined => GetIsPropertyValueDefined(static stitching => stitching.Stagger);

        public bool Stagger
        {
            // Reads from the first object only, through the checked helper.
            get => GetFromFirstObjectChecked<bool>(static shielding => shielding.Stagger);
            set
            {
                // Writes one bool to every object, then notifies. The notifications come after the
                // write so that bindings reading the getters see the new state.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.Stagger = value, PropertyId, nameof(Stagger));
                RaisePropertyChanged(nameof(Stagger));
                RaisePropertyChanged(nameof(StaggerIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        #endregion

        #region Row spacing

        public bool RowSpacingIsDefined => GetIsPropertyValueDefined(static stitching => stitching.RowSpacing);

        public string RowSpacing
        {
            get
            {
                // The first object's measurement system decides the units of the display text.
                MeasurementSystem currentMeasurement = GetFromFirstObjectChecked<MeasurementSystem>(static shielding => shielding.MeasurementSystem);

                return (string)lengthFormatter.Convert(GetFromFirstObjectChecked<int>(static shielding => shielding.RowSpacing), currentMeasurement);
            }
            set
            {
                // The converter gets the typed text, the first object's measurement system and the
                // current RowSpacing of each object. It produces a queue of integers, or, on
                // failure, a message in propertyValue.
                bool convertSuccess = lengthFormatter.TryConvertBack(
                    value,
                    FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(
                        static s => s.RowSpacing),
                    out Queue<int> intValues,
                    out string propertyValue);
                // On failure nothing is written, and the converter's message becomes the
                // validation error shown to the user.
                if (!convertSuccess)
                {
                    throw new ValidationException(propertyValue);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
                {
                    // Each call of this lambda dequeues the next value. The queue therefore needs
                    // at least one entry per object, in the same order as DataObjectsUnchecked,
                    // for each object to get its matching value.
                    stitching.RowSpacing = intValues.Dequeue();
                }, PropertyId, nameof(RowSpacing));

                RaisePropertyChanged(nameof(RowSpacing));
                RaisePropertyChanged(nameof(RowSpacingIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        #region Distance

        public bool DistanceIsDefined => GetIsPropertyValueDefined(static stitching => stitching.Distance);

        public string Distance
        {
            get
            {
                MeasurementSystem currentMeasurement = GetFromFirstObjectChecked<MeasurementSystem>(static shielding => shielding.MeasurementSystem);

                return (string)lengthFormatter.Convert(GetFromFirstObjectChecked<int>(static shielding => shielding.Distance), currentMeasurement);
            }
            set
            {
                // Follows the same convert, validate, dequeue-per-object sequence as RowSpacing,
                // applied to Distance.
                bool convertSuccess = lengthFormatter.TryConvertBack(
                    value,
                    FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(
                        static s => s.Distance),
                    out Queue<int> intValues,
                    out string propertyValue);
                if (!convertSuccess)
                {
                    throw new ValidationException(propertyValue);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
                {
                    stitching.Distance = intValues.Dequeue();
                }, PropertyId, nameof(RowSpacing));

                RaisePropertyChanged(nameof(Distance));
                RaisePropertyChanged(nameof(DistanceIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        #region Grid

        public bool GridIsDefined => GetIsPropertyValueDefined(static stitching => stitching.Grid);

        public string Grid
        {
            get
            {
                MeasurementSystem currentMeasurement = GetFromFirstObjectChecked<MeasurementSystem>(static shielding => shielding.MeasurementSystem);

                return (string)lengthFormatter.Convert(GetFromFirstObjectChecked<int>(static shielding => shielding.Grid), currentMeasurement);
            }
            set
            {
                // Follows the same convert, validate, dequeue-per-object sequence as RowSpacing,
                // applied to Grid.
                bool convertSuccess = lengthFormatter.TryConvertBack(
                    value,
                    FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(
                        static s => s.Grid),
                    out Queue<int> intValues,
                    out string propertyValue);
                if (!convertSuccess)
                {
                    throw new ValidationException(propertyValue);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
                {
                    stitching.Grid = intValues.Dequeue();
                }, PropertyId, nameof(Grid));

                RaisePropertyChanged(nameof(Grid));
                RaisePropertyChanged(nameof(GridIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        #region Rows number

        public bool RowsIsDefined => GetIsPropertyValueDefined(static stitching => stitching.RowCount);

        public string Rows
        {
            // The row count is a plain integer, so it is shown without unit conversion.
            get => GetFromFirstObjectChecked<int>(static shielding => shielding.RowCount).ToString();
            set
            {
                int intValue = 0;
                try
                {
                    // For example, "3" parses to 3. Non-numeric text such as "abc", an empty
                    // string, or a number too large for int makes int.Parse throw, and that is
                    // rethrown as a ValidationException with the resource message.
                    intValue = int.Parse(value);
                }
                catch
                {
                    throw new ValidationException(Resources.Shielding_ErrorInvalidInput);
                }

                // Unlike the length setters, one parsed value is assigned to every object.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.RowCount = intValue, PropertyId, nameof(IPcbViaShieldingDataObject.RowCount));
                
                RaisePropertyChanged(nameof(Rows));
                RaisePropertyChanged(nameof(RowsIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        #region AddShielding

        public bool AddShieldingIsDefined => GetIsPropertyValueDefined(static stitching => stitching.AddShielding);

        public bool AddShielding
        {
            get => GetFromFirstObjectChecked<bool>(static shielding => shielding.AddShielding);
            set
            {
                // Sets the same flag on every object, then notifies the value, its defined flag
                // and the dependents.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.AddShielding = value, PropertyId, nameof(AddShielding));
                RaisePropertyChanged(nameof(AddShielding));
                RaisePropertyChanged(nameof(AddShieldingIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        #endregion

        #region AddClearanceCutout

        public bool AddClearanceCutoutIsDefined => GetIsPropertyValueDefined(static stitching => stitching.AddClearanceCutout);

        public bool AddClearanceCutout
        {
            get => GetFromFirstObjectChecked<bool>(static shielding => shielding.AddClearanceCutout);
            set
            {
                // Sets the same flag on every object, then notifies the value, its defined flag
                // and the dependents.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.AddClearanceCutout = value, PropertyId, nameof(AddClearanceCutout));
                RaisePropertyChanged(nameof(AddClearanceCutout));
                RaisePropertyChanged(nameof(AddClearanceCutoutIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        #endregion

        /// <summary>
        /// Under the INotifyPropertyChanged convention, an empty property name tells bindings that
        /// all properties changed, so every getter is read again.
        /// </summary>
        public override void Update() => RaisePropertyChanged(string.Empty);

        /// <summary>
        /// Labels come first, then the current formatted values, so a search can match either a
        /// field name or a shown value such as a grid length. Because this is an iterator, the
        /// value getters run only when enumeration reaches them.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Shielding_Grid;
            yield return Resources.Shielding_AddClearanceCutout;
            yield return Resources.Shielding_AddShielding;
            yield return Resources.Shielding_Distance;
            yield return Resources.Shielding_RowSpacing;
            yield return Resources.Shielding_Rows;
            yield return Resources.Shielding_StaggerAlternateRows;
            yield return Grid;
            yield return Distance;
            yield return Rows;
            yield return RowSpacing;
        }

        /// <summary>
        /// Fixed identifier exposed for UI automation of this property group.
        /// </summary>
        public override string PropAutomationId => "ShieldingParameters";

        /// <summary>
        /// Release is handled entirely by the base implementation.
        /// </summary>
        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        /// <summary>
        /// An empty array means no other property ids are declared as depending on these values.
        /// </summary>
        public override Guid[] DependentPropertiesIds => [];
    }
}
