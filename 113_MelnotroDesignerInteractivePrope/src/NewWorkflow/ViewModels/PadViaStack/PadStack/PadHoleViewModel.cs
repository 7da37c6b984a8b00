/*
 * Edits the drill-hole settings shared by one or more selected pads: hole size, length, shape,
 * plating, plus and minus tolerance, and rotation. Getters read through the base-class helpers,
 * and text values are formatted by the length converter in each pad's measurement system. Setters
 * parse the input and write the pads through the update strategy under the owner's property id and
 * the "LayerSizesAndShapes" group. They then raise change notifications and ask the owner to
 * refresh its dependent properties. For non-round holes, size and length are checked against each
 * other, and a rejected entry is held back so that both can be written together once the other
 * field is corrected.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    internal class PadHoleViewModel : ViewModelBase<PcbPadDataObject>
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;
        private readonly IPropertyViewModelBase owner;
        private readonly ShapeService shapeService;

        /// <summary>
        /// Hole shapes offered in the shape list, in display order. Each is tagged with the enum
        /// type so the shape service can resolve its name.
        /// </summary>
        private static readonly ShapeId[] AvailableShapeIds =
        {
            new ShapeId(TExtendedHoleType.eRound, typeof(TExtendedHoleType)),
            new ShapeId(TExtendedHoleType.eRectangular, typeof(TExtendedHoleType)),
            new ShapeId(TExtendedHoleType.eSlot, typeof(TExtendedHoleType))
        };

        private ShapeViewModel selectedShape;
        /// <summary>
        /// Parsed values from a size or length entry that failed only the size-versus-length check.
        /// While one of them is set, the next entry in the other field is compared against these
        /// values instead of the stored ones, and a successful write applies both.
        /// </summary>
        private Queue<int> invalidSizeInput, invalidLengthInput;

        public ObservableCollectionEx<ShapeViewModel> Shapes { get; } = new ObservableCollectionEx<ShapeViewModel>();

        public PadHoleViewModel(
            IReadOnlyList<PcbPadDataObject> dataObjects,
            IUpdateStrategy updateStrategy,
            LengthValueConverter lengthFormatter,
            IPropertyViewModelBase owner,
            ShapeService shapeService) : base(dataObjects)
        {
            this.updateStrategy = updateStrategy;
            this.lengthFormatter = lengthFormatter;
            this.owner = owner;
            this.shapeService = shapeService;

            SetupShapes();
        }

        #region Size

        /// <summary>
        /// Reports true while a rejected size is pending, whatever values the pads hold, so the
        /// pending entry is not treated as undefined.
        /// </summary>
        public bool IsDefinedSize
        {
            get
            {
                if (invalidSizeInput != null)
                {
                    return true;
                }

                return GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.HoleSize);
            }
        }

        public string SizeString
        {
            get
            {
                return GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.HoleSize, f.MeasurementSystem));
            }
            set
            {
                // The converter receives the pads' current sizes along with the text and yields a
                // queue of values. The queue is consumed one value per pad in the write below.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.HoleSize), out var valuesInt, out var error))
                {
                    // A parse failure drops any held-back size, so later length entries are
                    // checked against the stored sizes again.
                    invalidSizeInput = null;
                    throw new ValidationException(error);
                }

                int currentIndex = 0;
                // The pending lengths are copied to an array so they can be read by index here
                // without being dequeued, because the write below still needs them.
                var invalidLengthValues = invalidLengthInput?.ToArray();
                foreach (var size in valuesInt)
                {
                    var dataObject = DataObjectsUnchecked[currentIndex];
                    int length = invalidLengthValues != null ? invalidLengthValues[currentIndex] : dataObject.HoleWidth;

                    // Only non-round holes require size not to exceed length. For example, a slot
                    // 1.0 long given a size of 1.5 is rejected and the 1.5 is held back. A later
                    // length entry of 2.0 then passes against it and writes both values.
                    if (dataObject.HoleType != TExtendedHoleType.eRound && size > length)
                    {
                        invalidSizeInput = valuesInt;

                        throw new ValidationException(string.Format(Resources.PadLayerEditor_HoleSizeInputError,
                            lengthFormatter.Convert(size, dataObject.MeasurementSystem),
                            lengthFormatter.Convert(length, dataObject.MeasurementSystem)));
                    }

                    ++currentIndex;
                }

                // One size value is dequeued per pad, and a pending length is applied in the same
                // step. This relies on the queue order matching the pad order checked by the loop
                // above.
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    p.HoleSize = valuesInt.Dequeue();
                    if (invalidLengthInput != null)
                    {
                        p.HoleWidth = invalidLengthInput.Dequeue();
                    }
                }, owner.PropertyId, "LayerSizesAndShapes");
                // Both pending queues are cleared only after a successful write, so a failed check
                // leaves them in place.
                invalidSizeInput = null;
                invalidLengthInput = null;
                OnPropertyChanged(nameof(SizeString));
                OnPropertyChanged(nameof(IsDefinedSize));
                // Length is notified too, because a pending length may just have been written and
                // its "defined" state no longer depends on the pending queue.
                OnPropertyChanged(nameof(LengthString));
                OnPropertyChanged(nameof(IsDefinedLength));
                owner.InvokeNotifyDependentProperties();
            }
        }

        public bool IsDefinedLength
        {
            get
            {
                if (invalidLengthInput != null)
                {
                    return true;
                }

                return GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.HoleWidth);
            }
        }

        public string LengthString
        {
            get
            {
                return GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.HoleWidth, f.MeasurementSystem));
            }
            set
            {
                // Parsing mirrors the size setter, with the pads' current widths passed in.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.HoleWidth), out var valuesInt, out var error))
                {
                    invalidLengthInput = null;

                    throw new ValidationException(error);
                }

                int currentIndex = 0;
                var invalidSizeValues = invalidSizeInput?.ToArray();
                foreach (var length in valuesInt)
                {
                    var dataObject = DataObjectsUnchecked[currentIndex];
                    // A pending size stands in for the stored size, so the comparison uses what
                    // the user last typed in the size field.
                    int size = invalidSizeValues != null ? invalidSizeValues[currentIndex] : dataObject.HoleSize;

                    // This is the mirror of the size check: a non-round hole's length may not be
                    // smaller than its size. A failing entry is kept as pending lengths.
                    if (dataObject.HoleType != TExtendedHoleType.eRound && length < size)
                    {
                        invalidLengthInput = valuesInt;

                        throw new ValidationException(string.Format(Resources.PadLayerEditor_HoleLengthtInputError,
                            lengthFormatter.Convert(length, dataObject.MeasurementSystem),
                            lengthFormatter.Convert(size, dataObject.MeasurementSystem)));
                    }

                    ++currentIndex;
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    // A held-back size is written first, so the zero-length fallback on the next
                    // line reads the new size.
                    if (invalidSizeInput != null)
                    {
                        p.HoleSize = invalidSizeInput.Dequeue();
                    }

                    var length = valuesInt.Dequeue();
                    // For non-round holes, a length of zero is replaced by the hole size. Round
                    // holes keep whatever length was entered.
                    p.HoleWidth = p.HoleType != TExtendedHoleType.eRound && length == 0 ? p.HoleSize : length;
                }, owner.PropertyId, "LayerSizesAndShapes");
                invalidSizeInput = null;
                invalidLengthInput = null;
                OnPropertyChanged(nameof(LengthString));
                OnPropertyChanged(nameof(IsDefinedLength));
                OnPropertyChanged(nameof(SizeString));
                OnPropertyChanged(nameof(IsDefinedSize));
                owner.InvokeNotifyDependentProperties();
            }
        }

        #endregion Size

        #region Shape

        /// <summary>
        /// True as soon as any checked pad has a round hole, not only when all of them do.
        /// </summary>
        public bool IsRoundShape => DataObjectsChecked.Any(p => p.HoleType == TExtendedHoleType.eRound);
        public bool IsDefinedShape => GetIsPropertyValueDefined(p => p.HoleType);

        public ShapeViewModel SelectedShape
        {
            get => selectedShape;
            set
            {
                // Null is ignored, so clearing the selection never changes the pads' hole type.
                if (value == null)
                {
                    return;
                }

                selectedShape = value;
                var newHoleType = (TExtendedHoleType)value.ShapeId.Id;
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    p.HoleType = newHoleType;
                    // A non-round hole needs a length, so a zero width is seeded from the size.
                    // This keeps it consistent with the rule that size must not exceed length.
                    if (newHoleType != TExtendedHoleType.eRound && p.HoleWidth == 0)
                    {
                        p.HoleWidth = p.HoleSize;
                    }

                    // Round holes carry no length, so switching to round resets the width to zero.
                    if (newHoleType == TExtendedHoleType.eRound && p.HoleWidth != 0)
                    {
                        p.HoleWidth = 0;
                    }
                }, owner.PropertyId, "LayerSizesAndShapes");
                OnPropertyChanged(nameof(SelectedShape));
                OnPropertyChanged(nameof(IsDefinedShape));
                OnPropertyChanged(nameof(IsRoundShape));
                // Length and its defined state are refreshed because the shape change may have
                // rewritten the widths.
                OnPropertyChanged(nameof(LengthString));
                OnPropertyChanged(nameof(IsDefinedLength));
                owner.InvokeNotifyDependentProperties();
            }
        }

        #endregion Shape

        #region Plated

        public bool IsDefinedPlated => GetIsPropertyValueDefined(p => p.Plated);

        public bool IsPlated
        {
            get => GetFromFirstObjectChecked(f => f.Plated);
            set
            {
                // The same plating flag is applied to every pad in the list.
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    p.Plated = value;
                }, owner.PropertyId, "LayerSizesAndShapes");
                OnPropertyChanged(nameof(IsPlated));
                OnPropertyChanged(nameof(IsDefinedPlated));
                owner.InvokeNotifyDependentProperties();
            }
        }

        #endregion Plated

        #region Tolerance

        public bool IsHolePositiveToleranceDefined => GetIsPropertyValueDefined(p => p.HolePositiveTolerance);

        public string HolePositiveToleranceString
        {
            get => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.HolePositiveTolerance, f.MeasurementSystem));

            set
            {
                // Each pad's current plus tolerance goes to the converter, and the resulting
                // values are dequeued one per pad in the write below. No cross-check with the size
                // is made.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.HolePositiveTolerance), out var valueInt, out var error))
                {
                    throw new ValidationException(error);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    p.HolePositiveTolerance = valueInt.Dequeue();
                }, owner.PropertyId, "LayerSizesAndShapes");
                OnPropertyChanged(nameof(HolePositiveToleranceString));
                OnPropertyChanged(nameof(IsHolePositiveToleranceDefined));
                owner.InvokeNotifyDependentProperties();
            }
        }

        public bool IsHoleNegativeToleranceDefined => GetIsPropertyValueDefined(p => p.HoleNegativeTolerance);

        public string HoleNegativeToleranceString
        {
            get => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.HoleNegativeTolerance, f.MeasurementSystem));

            set
            {
                // Handled the same way as the plus tolerance, but for the minus tolerance.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.HoleNegativeTolerance), out var valuesInt, out var error))
                {
                    throw new ValidationException(error);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    p.HoleNegativeTolerance = valuesInt.Dequeue();
                }, owner.PropertyId, "LayerSizesAndShapes");
                OnPropertyChanged(nameof(HoleNegativeToleranceString));
                OnPropertyChanged(nameof(IsHoleNegativeToleranceDefined));
                owner.InvokeNotifyDependentProperties();
            }
        }

        #endregion Tolerance

        #region Rotation

        public bool IsRotationDefined => GetIsPropertyValueDefined<double>(p => p.HoleRotation);

        public string RotationString
        {
            get
            {
                // Rotation is shown with the invariant culture, so the decimal separator is always
                // a dot, whatever the user's locale.
                return GetFromFirstObjectChecked(f => f.HoleRotation.ToString(CultureInfo.InvariantCulture));
            }
            set
            {
                // Parsing with the invariant culture and the float style accepts input such as
                // "45.5" or "-1e1". "45,5" fails, because thousands separators are not allowed.
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var valueDouble))
                {
                    throw new ValidationException(Resources.Pad_InputError);
                }

                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
                {
                    // The same parsed rotation is written to every pad, unlike the length fields,
                    // which get one value per pad.
                    p.HoleRotation = valueDouble;
                }, owner.PropertyId, "LayerSizesAndShapes");
                OnPropertyChanged(nameof(RotationString));
                OnPropertyChanged(nameof(IsRotationDefined));
                owner.InvokeNotifyDependentProperties();
            }
        }

        #endregion Rotation

        private void SetupShapes()
        {
            // The shape list is rebuilt without raising collection change events. Each entry gets
            // its name from the shape service and shares the same owner.
            Shapes.ReplaceAllSuppressChangeEvents(AvailableShapeIds.Select(s => new ShapeViewModel(
                shapeService.GetShapeName(s),
                s,
                owner)));
            // When the pads do not share a single hole type, nothing is preselected. The backing
            // field is set directly so that no update is triggered.
            if (!IsDefinedShape)
            {
                selectedShape = null;
                return;
            }

            var selectedHoleType = FirstObjectUnchecked.HoleType;
            // The entry matching the first pad's hole type is preselected. The result is null if
            // the type is not among the three offered shapes.
            selectedShape = Shapes.FirstOrDefault(s => s.ShapeId.Id.Equals(selectedHoleType));
        }
    }
}
