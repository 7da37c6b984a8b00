/*
 * Presents the hole settings of one PCB layer (shape, size, tolerances, width, rotation, pad
 * offsets and plating) as bindable properties for a property editor. The factory takes a
 * WrapperState snapshot of the data object and copies it into private fields, and
 * NotifyPropertiesChanged repeats that read and then raises change events. SetDefinedValue
 * compares several selected wrappers and marks each property as defined or not, so mixed values
 * can be shown. UpdateValidationByAllSelected checks hole size against width and counter holes on
 * every selected wrapper. It gathers the messages into the calling instance, and on any error it
 * puts the previous values back while still showing the rejected ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Edp.Classes;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// Implements INotifyDataErrorInfo, but error state is held in two places: each wrapper's own
    /// message lists, and the combined counts that only the instance calling
    /// UpdateValidationByAllSelected reports through HasErrors and GetErrors.
    /// </summary>
    public class PcbHoleSizeAndShapeWrapper : MeasurementWrapper, IPcbPadLayerWrapper, INotifyDataErrorInfo
    {
        private const int CustomPadShapeModificator = 300;

        /// <summary>
        /// Shape and AvailableShapes use these codes (300, 301 and 302 from the base offset), and
        /// WrapperState maps the data object's hole types onto them.
        /// </summary>
        public const int RoundHole = CustomPadShapeModificator;
        public const int SquareHole = CustomPadShapeModificator + 1;
        public const int SlotHole = CustomPadShapeModificator + 2;

        private int shape;

        private int holeSize;
        /// <summary>
        /// Holds a rejected size while holeSize keeps the last accepted one, so the editor still
        /// shows what the user typed; null means no rejected value is pending.
        /// </summary>
        private int? invalidHoleSize;

        private int holePositiveTolerance;

        private int holeNegativeTolerance;

        private int holeWidth;
        private int? invalidHoleWidth;

        private double holeRotation;

        private int padOffsetAllLayersX;
        private int padOffsetAllLayersY;

        private bool plated;

        /// <summary>
        /// An instance property initializer, so each wrapper gets its own list pairing the three
        /// shape codes with their display labels.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AvailableShapes { get; }
            = new ObservableCollection<KeyValuePair<int, string>>()
            {
                new KeyValuePair<int, string>(RoundHole, Resources.PadShape_RoundHole),
                new KeyValuePair<int, string>(SquareHole, Resources.PadShape_SquareHole),
                new KeyValuePair<int, string>(SlotHole, Resources.PadShape_SlotHole),
            };

        protected TV7_Layer WrappedLayer { get; private set; }

        /// <summary>
        /// A cast with as, so this is null when the base data object has a different type; the
        /// counter hole check reads it without a null check.
        /// </summary>
        protected IPcbLayerSizeAndShapeDataObject DataObject => base.DataObject as IPcbLayerSizeAndShapeDataObject;

        /// <summary>
        /// Per-wrapper messages for the two validated properties; ValidateSize and ValidateWidth
        /// rebuild these lists, and UpdateValidationByAllSelected reads them.
        /// </summary>
        private readonly Dictionary<string, List<string>> validationErrors = new Dictionary<string, List<string>>
        {
            { "HoleSize", new List<string>() },
            { "HoleWidth", new List<string>() }
        };

        /// <summary>
        /// Combined result across the selection: for each property it maps an error message to how
        /// many messages with that text were found in the per-wrapper lists. HasErrors and
        /// GetErrors read only this.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, int>> validationErrorsAllSelected
            = new Dictionary<string, Dictionary<string, int>>
            {
                { "HoleSize", new Dictionary<string, int>() },
                { "HoleWidth", new Dictionary<string, int>() }
            };

        /// <summary>
        /// Private so that construction goes through WrapHoleSizeAndShape, which builds the state
        /// snapshot first.
        /// </summary>
        private PcbHoleSizeAndShapeWrapper(TV7_Layer wrappedLayer, IMeasurementSystemProvider dataObject,
            WrapperState state) : base(wrappedLayer, dataObject)
        {
            WrappedLayer = wrappedLayer;
            ApplyState(state);
        }

        public static PcbHoleSizeAndShapeWrapper WrapHoleSizeAndShape(string layerName, TV7_Layer layer,
            IPcbLayerSizeAndShapeDataObject pcbDataObject)
        {
            WrapperState state = new WrapperState(layerName, layer, pcbDataObject);
            return new PcbHoleSizeAndShapeWrapper(layer, pcbDataObject, state);
        }

        /// <summary>
        /// Sets only the fields backing the public properties and raises no events. The layer name
        /// in the state is not used, which is why NotifyPropertiesChanged can pass null for it.
        /// </summary>
        private void ApplyState(WrapperState state)
        {
            LayerId = state.LayerId;
            LayerColor = state.LayerColor;
            shape = state.HoleType;
            holeSize = state.HoleSize;
            holePositiveTolerance = state.HolePositiveTolerance;
            holeNegativeTolerance = state.HoleNegativeTolerance;
            holeWidth = state.HoleWidth;
            holeRotation = state.HoleRotation;
            padOffsetAllLayersX = state.XPadOffsetAllLayers;
            padOffsetAllLayersY = state.YPadOffsetAllLayers;
            plated = state.Plated;
        }

        public uint LayerId { get; private set; }

        /// <summary>
        /// Always the same resource label, whatever name was passed to the factory.
        /// </summary>
        public string LayerName => Resources.PadShape_PadHole;
        public Color LayerColor { get; private set; }

        public string Description => ToString();

        public LayerKind LayerKind => LayerKind.Hole;
        private bool isEnabled = true;
        /// <summary>
        /// Raises a change event only when the value really changes; the other setters in this
        /// class raise one on every assignment.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// The data setters pass true as a second argument to NotifyPropertyChanged, and the
        /// IsDefined flag setters do not.
        /// </summary>
        public int Shape
        {
            get => shape;
            set
            {
                shape = value;
                NotifyPropertyChanged(nameof(Shape), true);
            }
        }

        private bool isDefinedValueShape = true;

        public bool IsDefinedValueShape
        {
            get => isDefinedValueShape;
            set
            {
                isDefinedValueShape = value;
                NotifyPropertyChanged(nameof(IsDefinedValueShape));
            }
        }

        private bool isDefinedIsRoundedHole = true;

        public bool IsDefinedIsRoundedHole
        {
            get => isDefinedIsRoundedHole;
            set
            {
                isDefinedIsRoundedHole = value;
                NotifyPropertyChanged(nameof(IsDefinedIsRoundedHole));
            }
        }

        /// <summary>
        /// Assigning clears any pending rejected size. The getter prefers the rejected value, so
        /// right after a rollback the user still sees their input, not the restored holeSize.
        /// </summary>
        public SmartNumericValue<int> HoleSize
        {
            get => invalidHoleSize ?? holeSize;
            set
            {
                invalidHoleSize = null;
                holeSize = value;
                NotifyPropertyChanged(nameof(HoleSize), true);
            }
        }

        private bool isDefinedHoleSize = true;

        public bool IsDefinedHoleSize
        {
            get => isDefinedHoleSize;
            set
            {
                isDefinedHoleSize = value;
                NotifyPropertyChanged(nameof(IsDefinedHoleSize));
            }
        }

        public SmartNumericValue<int> HolePositiveTolerance
        {
            get => holePositiveTolerance;
            set
            {
                holePositiveTolerance = value;
                NotifyPropertyChanged(nameof(HolePositiveTolerance), true);
            }
        }

        private bool isDefinedHolePositiveTolerance = true;

        public bool IsDefinedHolePositiveTolerance
        {
            get => isDefinedHolePositiveTolerance;
            set
            {
                isDefinedHolePositiveTolerance = value;
                NotifyPropertyChanged(nameof(IsDefinedHolePositiveTolerance));
            }
        }

        public SmartNumericValue<int> HoleNegativeTolerance
        {
            get => holeNegativeTolerance;
            set
            {
                holeNegativeTolerance = value;
                NotifyPropertyChanged(nameof(HoleNegativeTolerance), true);
            }
        }

        private bool isDefinedHoleNegativeTolerance = true;

        public bool IsDefinedHoleNegativeTolerance
        {
            get => isDefinedHoleNegativeTolerance;
            set
            {
                isDefinedHoleNegativeTolerance = value;
                NotifyPropertyChanged(nameof(IsDefinedHoleNegativeTolerance));
            }
        }

        public SmartNumericValue<int> HoleWidth
        {
            // A square hole with a stored width of 0 reports the hole size as its width. For
            // example, square, size 50, width 0 gives 50, so the size-to-width check passes; a
            // slot with width 0 reports 0.
            get => invalidHoleWidth ?? (holeWidth == 0 && shape == SquareHole ? holeSize : holeWidth);
            set
            {
                invalidHoleWidth = null;
                holeWidth = value;
                NotifyPropertyChanged(nameof(HoleWidth), true);
            }
        }

        private bool isDefinedHoleWidth = true;

        public bool IsDefinedHoleWidth
        {
            get => isDefinedHoleWidth;
            set
            {
                isDefinedHoleWidth = value;
                NotifyPropertyChanged(nameof(IsDefinedHoleWidth));
            }
        }

        public double HoleRotation
        {
            get => holeRotation;
            set
            {
                holeRotation = value;
                NotifyPropertyChanged(nameof(HoleRotation), true);
            }
        }

        private bool isDefinedHoleRotation = true;

        public bool IsDefinedHoleRotation
        {
            get => isDefinedHoleRotation;
            set
            {
                isDefinedHoleRotation = value;
                NotifyPropertyChanged(nameof(IsDefinedHoleRotation));
            }
        }

        public SmartNumericValue<int> XPadOffsetAllLayers
        {
            get => padOffsetAllLayersX;
            set
            {
                padOffsetAllLayersX = value;
                NotifyPropertyChanged(nameof(XPadOffsetAllLayers), true);
            }
        }

        private bool isDefinedXPadOffsetAllLayers = true;

        public bool IsDefinedXPadOffsetAllLayers
        {
            get => isDefinedXPadOffsetAllLayers;
            set
            {
                isDefinedXPadOffsetAllLayers = value;
                NotifyPropertyChanged(nameof(IsDefinedXPadOffsetAllLayers));
            }
        }

        public SmartNumericValue<int> YPadOffsetAllLayers
        {
            get => padOffsetAllLayersY;
            set
            {
                padOffsetAllLayersY = value;
                NotifyPropertyChanged(nameof(YPadOffsetAllLayers), true);
            }
        }

        private bool isDefinedYPadOffsetAllLayers = true;

        public bool IsDefinedYPadOffsetAllLayers
        {
            get => isDefinedYPadOffsetAllLayers;
            set
            {
                isDefinedYPadOffsetAllLayers = value;
                NotifyPropertyChanged(nameof(IsDefinedYPadOffsetAllLayers));
            }
        }

        public bool Plated
        {
            get => plated;
            set
            {
                plated = value;
                NotifyPropertyChanged(nameof(Plated), true);
            }
        }

        private bool isDefinedPlated = true;

        public bool IsDefinedPlated
        {
            get => isDefinedPlated;
            set
            {
                isDefinedPlated = value;
                NotifyPropertyChanged(nameof(IsDefinedPlated));
            }
        }

        /// <summary>
        /// Re-reads the wrapped layer and data object and announces every data property. It leaves
        /// the pending rejected values and the IsDefined flags unchanged.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            WrapperState state = new WrapperState(null, WrappedLayer, DataObject);
            ApplyState(state);

            NotifyPropertyChanged(nameof(Shape));
            NotifyPropertyChanged(nameof(HoleSize));
            NotifyPropertyChanged(nameof(HolePositiveTolerance));
            NotifyPropertyChanged(nameof(HoleNegativeTolerance));
            NotifyPropertyChanged(nameof(HoleWidth));
            NotifyPropertyChanged(nameof(HoleRotation));
            NotifyPropertyChanged(nameof(XPadOffsetAllLayers));
            NotifyPropertyChanged(nameof(YPadOffsetAllLayers));
            NotifyPropertyChanged(nameof(Plated));
            NotifyPropertyChanged(nameof(LayerId));
            NotifyPropertyChanged(nameof(LayerColor));
        }

        /// <summary>
        /// Combines nine flags; IsDefinedIsRoundedHole is set by SetDefinedValue but is not part of
        /// this result.
        /// </summary>
        public bool IsDefinedValue =>
            IsDefinedValueShape &&
            IsDefinedHoleSize &&
            IsDefinedHolePositiveTolerance &&
            IsDefinedHoleNegativeTolerance &&
            IsDefinedHoleWidth &&
            IsDefinedHoleRotation &&
            IsDefinedXPadOffsetAllLayers &&
            IsDefinedYPadOffsetAllLayers &&
            IsDefinedPlated;

        /// <summary>
        /// With a non-null definedValue, every flag on every given wrapper is set to that value.
        /// With null, each flag is computed by GetDefinedValue with a selector over the whole list.
        /// </summary>
        public bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
        {
            // Keeps only items of this type, so other wrappers in the selection do not affect the
            // result.
            var enumerable = wrappers.OfType<PcbHoleSizeAndShapeWrapper>().ToList();
            bool isDefinedShape =
                definedValue ?? GetDefinedValue(enumerable, basePad => (basePad).Shape);
            bool isDefinedHoleSize =
                definedValue ?? GetDefinedValue(enumerable, basePad => (basePad).HoleSize);
            bool isDefinedHolePositiveTolerance =
                definedValue ?? GetDefinedValue(enumerable, basePad => (basePad).HolePositiveTolerance);
            bool isDefinedHoleNegativeTolerance =
                definedValue ?? GetDefinedValue(enumerable, basePad => (basePad).HoleNegativeTolerance);
            bool isDefinedHoleWidth =
                definedValue ?? GetDefinedValue(enumerable, basePad => (basePad).HoleWidth);
            bool isDefinedHoleRotation =
                definedValue ?? GetDefinedValue(enumerable, basePad => (basePad).HoleRotation);
            bool isDefinedXPadOffsetAllLayers =
                definedValue ?? GetDefinedValue(enumerable, basePad => basePad.XPadOffsetAllLayers);
            bool isDefinedYPadOffsetAllLayers =
                definedValue ?? GetDefinedValue(enumerable, basePad => basePad.YPadOffsetAllLayers);
            bool isDefinedPlated = definedValue ?? GetDefinedValue(enumerable, basePad => basePad.Plated);
            // Unlike the Shape selector above it, this one compares a bool: whether each hole is
            // round.
            bool isDefinedRoundedHole = definedValue ?? GetDefinedValue(enumerable, basePad => basePad.Shape == RoundHole);

            foreach (PcbHoleSizeAndShapeWrapper pcbHoleSizeAndShapeWrapper in enumerable)
            {
                pcbHoleSizeAndShapeWrapper.IsDefinedValueShape = isDefinedShape;
                pcbHoleSizeAndShapeWrapper.IsDefinedHoleSize = isDefinedHoleSize;
                pcbHoleSizeAndShapeWrapper.IsDefinedHolePositiveTolerance = isDefinedHolePositiveTolerance;
                pcbHoleSizeAndShapeWrapper.IsDefinedHoleNegativeTolerance = isDefinedHoleNegativeTolerance;
                pcbHoleSizeAndShapeWrapper.IsDefinedHoleWidth = isDefinedHoleWidth;
                pcbHoleSizeAndShapeWrapper.IsDefinedHoleRotation = isDefinedHoleRotation;
                pcbHoleSizeAndShapeWrapper.IsDefinedXPadOffsetAllLayers = isDefinedXPadOffsetAllLayers;
                pcbHoleSizeAndShapeWrapper.IsDefinedYPadOffsetAllLayers = isDefinedYPadOffsetAllLayers;
                pcbHoleSizeAndShapeWrapper.IsDefinedPlated = isDefinedPlated;
                pcbHoleSizeAndShapeWrapper.IsDefinedIsRoundedHole = isDefinedRoundedHole;
            }

            // Returns this instance's combined flag, which reflects the new flags only when this
            // wrapper is among the given ones.
            return IsDefinedValue;
        }

        /// <summary>
        /// Also backs Description. Size and width are converted to the current measurement system
        /// for display.
        /// </summary>
        public override string ToString()
        {
            if (WrappedObject == null)
            {
                return EmptyValue;
            }

            LengthValueConverter valueConv = new LengthValueConverter();

            return
                $"{GetType().Name}. Size:{valueConv.Convert(HoleSize, MeasurementSystem)}, Length:{valueConv.Convert(HoleWidth, MeasurementSystem)}";
        }

        #region INotifyDataErrorInfo

        public event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Rebuilds the HoleSize message list from scratch, so one call can produce zero, one or
        /// two messages.
        /// </summary>
        private void ValidateSize()
        {
            LengthValueConverter valueConv = new LengthValueConverter();
            validationErrors["HoleSize"].Clear();

            if (!ValidateSizeIsLessThanCounterHole())
            {
                validationErrors["HoleSize"].Add(Resources.PadHole_CounterHoleMustBeLargerThanPadHole);
            }

            if (!ValidateSizeIsLessThanWidth())
            {
                validationErrors["HoleSize"].Add(
                    string.Format(Resources.PadHole_HoleSizeMustBeLessThanTheLength,
                        valueConv.Convert(HoleSize, MeasurementSystem), valueConv.Convert(HoleWidth, MeasurementSystem)));
            }
        }

        /// <summary>
        /// Checks only the size-to-width rule, since counter holes depend on the size alone.
        /// </summary>
        private void ValidateWidth()
        {
            LengthValueConverter valueConv = new LengthValueConverter();
            validationErrors["HoleWidth"].Clear();
            if (!ValidateSizeIsLessThanWidth())
            {
                validationErrors["HoleWidth"].Add(
                    string.Format(Resources.PadHole_LengthMustBeGreaterThanTheHoleSize,
                        valueConv.Convert(HoleWidth, MeasurementSystem), valueConv.Convert(HoleSize, MeasurementSystem)));
            }
        }

        /// <summary>
        /// Only round holes are checked. The check fails when an active top or bottom counter hole
        /// is smaller than the hole; equal sizes pass. For example, a 60 hole with a 50 top counter
        /// hole fails.
        /// </summary>
        private bool ValidateSizeIsLessThanCounterHole()
        {
            int nHoleSize = (int)HoleSize.Compute();
            if (Shape == RoundHole)
            {
                if ((DataObject.TopCounterHoleFeature != PadFeatureType.None &&
                     nHoleSize > DataObject.TopCounterHoleFeatureSize)
                    ||
                    (DataObject.BottomCounterHoleFeature != PadFeatureType.None &&
                     nHoleSize > DataObject.BottomCounterHoleFeatureSize))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Passes for round holes, for a reported width of 0, or when size ≤ width. For example, a
        /// slot of size 40 and width 30 fails, and with width 40 it passes.
        /// </summary>
        private bool ValidateSizeIsLessThanWidth()
        {
            return Shape == RoundHole || HoleWidth == 0 || HoleSize <= HoleWidth;
        }

        /// <summary>
        /// Called on one instance with the previous value of the edited property for each selected
        /// wrapper. It validates every wrapper, collects the messages here, and rolls back every
        /// wrapper if any message appears.
        /// </summary>
        public void UpdateValidationByAllSelected(Dictionary<PcbHoleSizeAndShapeWrapper, int> allHolesPreviousValues,
            string wrapperPropertyName)
        {
            validationErrorsAllSelected["HoleSize"].Clear();
            validationErrorsAllSelected["HoleWidth"].Clear();
            // Clears each rejected value first, so the checks and the rollback below read the
            // newly entered values from the backing fields.
            foreach (var wrapper in allHolesPreviousValues.Keys)
            {
                wrapper.invalidHoleSize = null;
                wrapper.invalidHoleWidth = null;
                // Clears the other property's list so that only messages about the edited property
                // are counted. For any other property name no check runs, but messages already in
                // the lists are still counted.
                switch (wrapperPropertyName)
                {
                    case nameof(HoleSize):
                        wrapper.validationErrors["HoleWidth"].Clear();
                        wrapper.ValidateSize();
                        break;
                    case nameof(HoleWidth):
                        wrapper.validationErrors["HoleSize"].Clear();
                        wrapper.ValidateWidth();
                        break;
                }

                // Counts each message text across all wrappers; a message that three wrappers
                // produce ends up with a count of 3 under one key.
                foreach (var validationErrorsPair in wrapper.validationErrors)
                {
                    foreach (string error in validationErrorsPair.Value)
                    {
                        if (validationErrorsAllSelected[validationErrorsPair.Key].ContainsKey(error))
                        {
                            validationErrorsAllSelected[validationErrorsPair.Key][error]++;
                        }
                        else
                        {
                            validationErrorsAllSelected[validationErrorsPair.Key][error] = 1;
                        }
                    }
                }
            }

            // If even one wrapper failed, all of them are rolled back, including wrappers that
            // passed, so the selection stays consistent.
            if (HasErrors) // bring back previous value
            {
                foreach (var wrapper in allHolesPreviousValues)
                {
                    switch (wrapperPropertyName)
                    {
                        case nameof(HoleSize):
                            // The getter is read while the rejected value is still null, so it
                            // returns the new value. That value is kept for display, and then the
                            // previous value is restored in the backing field.
                            wrapper.Key.invalidHoleSize = wrapper.Key.HoleSize;
                            wrapper.Key.holeSize = wrapper.Value;
                            break;
                        case nameof(HoleWidth):
                            wrapper.Key.invalidHoleWidth = wrapper.Key.HoleWidth;
                            wrapper.Key.holeWidth = wrapper.Value;
                            break;
                    }
                }
            }


            // Events are raised only on this instance; the other wrappers in the dictionary were
            // changed without notifications.
            NotifyPropertyChanged(nameof(HoleSize));
            NotifyPropertyChanged(nameof(HoleWidth));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(HoleSize)));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(HoleWidth)));
            NotifyPropertyChanged(nameof(HasErrors));
        }

        public bool HasErrors => validationErrorsAllSelected["HoleSize"].Any() ||
                                 validationErrorsAllSelected["HoleWidth"].Any();

        /// <summary>
        /// Returns the distinct message texts without their counts, and null for an empty name or
        /// for any property other than HoleSize and HoleWidth.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || !validationErrorsAllSelected.ContainsKey(propertyName))
            {
                return null;
            }

            return validationErrorsAllSelected[propertyName].Keys;
        }

        /// <summary>
        /// A snapshot of the values read from a layer and its data object, used both when the
        /// wrapper is created and when it is refreshed.
        /// </summary>
        public class WrapperState
        {
            public WrapperState(string layerName, TV7_Layer layer, IPcbLayerSizeAndShapeDataObject pcbDataObject)
            {
                LayerName = layerName;
                LayerColor = layer.LayerColor().PcbColorToColor();
                LayerId = layer.ID;

                // A hole type other than these three leaves HoleType at 0, which matches none of
                // the shape codes.
                switch (pcbDataObject.HoleType)
                {
                    case TExtendedHoleType.ehtRound:
                        HoleType = RoundHole;
                        break;
                    case TExtendedHoleType.ehtSquare:
                        HoleType = SquareHole;
                        break;
                    case TExtendedHoleType.ehtSlot:
                        HoleType = SlotHole;
                        break;
                }

                HoleSize = pcbDataObject.HoleSize;
                HolePositiveTolerance = pcbDataObject.HolePositiveTolerance;
                HoleNegativeTolerance = pcbDataObject.HoleNegativeTolerance;
                HoleWidth = pcbDataObject.HoleWidth;
                HoleRotation = pcbDataObject.HoleRotation;
                XPadOffsetAllLayers = pcbDataObject.XPadOffsetAllLayers;
                YPadOffsetAllLayers = pcbDataObject.YPadOffsetAllLayers;
                Plated = pcbDataObject.Plated;
            }


            public uint LayerId { get; set; }

            public string LayerName { get; set; }

            public Color LayerColor { get; set; }

            public int HoleType { get; set; }

            public int HoleSize { get; set; }

            public int HolePositiveTolerance { get; set; }

            public int HoleNegativeTolerance { get; set; }

            public int HoleWidth { get; set; }

            public double HoleRotation { get; set; }


            public int XPadOffsetAllLayers { get; set; }

            public int YPadOffsetAllLayers { get; set; }

            public bool Plated { get; set; }
        }

        #endregion
    }
}
