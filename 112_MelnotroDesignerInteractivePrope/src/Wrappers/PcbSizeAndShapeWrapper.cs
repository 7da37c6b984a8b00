/*
 * Keeps one pad layer's size and shape values as observable fields for the properties view. A
 * WrapperState reads every value for a layer from an IPcbLayerSizeAndShapeDataObject. The
 * constructor fills the shape list and copies that snapshot in, and NotifyAllPropertiesChanged
 * announces values copied later by ApplyStateBase. Each setter stores the edit and raises a
 * change. The corner radius is held both as an absolute value and as a percentage, with a flag
 * choosing which applies. SetDefinedValue sets per-group IsDefined flags across several wrappers,
 * and the static methods translate between integer shape codes and the host's TShape and
 * TShapeSubKind.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Edp.Classes;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// One pad layer's size and shape row: the shape code, X and Y sizes, corner radius, chamfered
    /// corners, offsets and donut sizes of the layer, read from the data object as a snapshot
    /// (WrapperState) and edited here; the view model writes each edit back to the pads.
    /// Shape codes up to 10 are plain shapes, codes above CustomPadShapeModificator are the
    /// sub-kinds of the custom shape.
    /// </summary>
    public abstract class PcbSizeAndShapeWrapper : MeasurementWrapper, IPcbPadLayerWrapper
    {
        /// <summary>
        /// Adding 100 keeps the three custom codes, 101 to 103, clear of the plain codes 1, 2, 3
        /// and 9.
        /// </summary>
        private const int CustomPadShapeModificator = 100;

        public const int RoundedShape = 1;
        public const int RectangularShape = 2;
        public const int OctagonalShape = 3;
        public const int RoundedRectangularShape = 9;
        public const int DonutShape = CustomPadShapeModificator + 1;
        public const int ChamferedRectangleShape = CustomPadShapeModificator + 2;
        public const int CustomShape = CustomPadShapeModificator + 3;

        /// <summary>
        /// Both directions of the mapping search these rows in order. A later row that shares a
        /// code with an earlier one is used only when reading a host shape, never when writing a
        /// code back. The three eCustom rows are told apart by sub-kind alone.
        /// </summary>
        private static readonly (int Code, TShape Shape, TShapeSubKind SubKind)[] ShapeCodes =
        {
            (RoundedShape, TShape.eRounded, TShapeSubKind.eNone),
            (RectangularShape, TShape.eRectangular, TShapeSubKind.eNone),
            (OctagonalShape, TShape.eOctagonal, TShapeSubKind.eNone),
            (RoundedRectangularShape, TShape.eRoundedRectangular, TShapeSubKind.eNone),
            (RoundedShape, TShape.eRound, TShapeSubKind.eNone),
            (RoundedRectangularShape, TShape.eRoundRectangular, TShapeSubKind.eNone),
            (DonutShape, TShape.eCustom, TShapeSubKind.eSubKindDonut),
            (ChamferedRectangleShape, TShape.eCustom, TShapeSubKind.eSubKindRoundRectangleAngledEdge),
            (CustomShape, TShape.eCustom, TShapeSubKind.eNone),
        };

        private string layerName;
        private bool isEnabled = true;
        private int shape;
        private int x;
        private int y;
        /// <summary>
        /// The corner radius is kept three ways: a byte legacy value, an absolute value and a
        /// percentage, with cornerRadiusUsePercent choosing between the last two. Both numbers
        /// survive a switch of mode, so switching back restores the earlier one.
        /// </summary>
        private byte cornerRadiusLegacy;
        private int cornerRadiusValue;
        private double cornerRadiusPercentage;
        private bool cornerRadiusUsePercent;
        private bool upperLeftCornerSelected;
        private bool upperRightCornerSelected;
        private bool lowerLeftCornerSelected;
        private bool lowerRightCornerSelected;
        private int xPadOffset;
        private int yPadOffset;
        private int donutOuterDiameter;
        private int donutWidth;

        /// <summary>
        /// Each flag covers one group of values and starts true, so a wrapper counts as defined
        /// until SetDefinedValue clears a flag.
        /// </summary>
        private bool isDefinedValueShape = true;
        private bool isDefinedX = true;
        private bool isDefinedY = true;
        private bool isDefinedValueCornerRadius = true;
        private bool isDefinedCorners = true;
        private bool isDefinedPadOffset = true;
        private bool isDefinedDonut = true;

        protected PcbSizeAndShapeWrapper(TV7_Layer wrappedLayer, IMeasurementSystemProvider dataObject, WrapperState state)
            : base(wrappedLayer, dataObject)
        {
            WrappedLayer = wrappedLayer;
            // This virtual call runs from the constructor, so an override runs before any derived
            // constructor body. It can rely only on field initializers and on what this base has
            // set, such as WrappedLayer. AvailableShapes already exists here because its
            // initializer runs before the base constructor is called.
            PopulateAvailableShapes(AvailableShapes);
            // The snapshot is copied after the shape list is filled. A null state fails here,
            // since ApplyStateBase reads it unconditionally.
            ApplyStateBase(state);
        }

        protected TV7_Layer WrappedLayer { get; }

        /// <summary>
        /// Hides the base DataObject with its pad-layer view. The as cast gives null when the base
        /// object does not implement IPcbLayerSizeAndShapeDataObject.
        /// </summary>
        protected new IPcbLayerSizeAndShapeDataObject DataObject => base.DataObject as IPcbLayerSizeAndShapeDataObject;

        /// <summary>The name given at creation; a state rebuilt without a name keeps it.</summary>
        protected string LayerNameProtected => layerName;

        public abstract LayerKind LayerKind { get; }

        /// <summary>
        /// Pairs of shape code and display name offered for the Shape choice, filled once in the
        /// constructor.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AvailableShapes { get; } = new ObservableCollection<KeyValuePair<int, string>>();

        public uint LayerId { get; private set; }

        public string LayerName => layerName;

        public Color LayerColor { get; private set; }

        /// <summary>
        /// Built from ToString on every read. This class never raises a change for it.
        /// </summary>
        public string Description => ToString();

        public virtual bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // Raises a change only when the value differs. Unlike the value setters, it passes
                // no second argument to NotifyPropertyChanged.
                if (isEnabled != value)
                {
                    isEnabled = value;
                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        public int Shape
        {
            get => shape;
            set
            {
                // The value setters store the value and notify even when it is unchanged, always
                // passing true as the second argument. Any integer is stored as given, whether or
                // not AvailableShapes offers it.
                shape = value;
                NotifyPropertyChanged(nameof(Shape), true);
            }
        }

        public SmartNumericValue<int> X
        {
            get => x;
            set
            {
                // The field is a plain int: the setter keeps only the int cast of Compute's
                // result, and the getter wraps that number again.
                x = (int)value.Compute();
                NotifyPropertyChanged(nameof(X), true);
            }
        }

        public SmartNumericValue<int> Y
        {
            get => y;
            set
            {
                y = (int)value.Compute();
                NotifyPropertyChanged(nameof(Y), true);
            }
        }

        public byte CornerRadiusLegacy
        {
            get => cornerRadiusLegacy;
            set
            {
                cornerRadiusLegacy = value;
                NotifyPropertyChanged(nameof(CornerRadiusLegacy), true);
            }
        }

        public SmartNumericValue<int> CornerRadiusValue
        {
            get => cornerRadiusValue;
            set
            {
                // Setting an absolute radius switches to absolute mode, and setting a percentage
                // switches to percent mode, so the last one edited wins. A percentage of 50
                // followed by a value of 200 leaves absolute mode at 200, with 50 still stored but
                // unused.
                cornerRadiusValue = (int)value.Compute();
                cornerRadiusUsePercent = false;
                NotifyPropertyChanged(nameof(CornerRadiusValue), true);
            }
        }

        public double CornerRadiusPercentage
        {
            get => cornerRadiusPercentage;
            set
            {
                cornerRadiusPercentage = value;
                cornerRadiusUsePercent = true;
                NotifyPropertyChanged(nameof(CornerRadiusPercentage), true);
            }
        }

        /// <summary>The corner radius as an absolute value or a percentage, whichever the layer uses.</summary>
        public CornerRadiusValue CornerRadiusComplexValue
        {
            get => new CornerRadiusValue(cornerRadiusValue, cornerRadiusUsePercent, cornerRadiusPercentage);
            set
            {
                // Only the field of the incoming mode is written, and only
                // CornerRadiusComplexValue is announced. Setting UsePercent true with Percent 25
                // on a layer at 200 absolute leaves cornerRadiusValue at 200 for a later switch
                // back.
                cornerRadiusUsePercent = value.UsePercent;
                if (value.UsePercent)
                {
                    cornerRadiusPercentage = value.Percent;
                }
                else
                {
                    cornerRadiusValue = value.Value;
                }
                NotifyPropertyChanged(nameof(CornerRadiusComplexValue), true);
            }
        }

        public bool UpperLeftCornerSelected
        {
            get => upperLeftCornerSelected;
            set { upperLeftCornerSelected = value; NotifyPropertyChanged(nameof(UpperLeftCornerSelected), true); }
        }

        public bool UpperRightCornerSelected
        {
            get => upperRightCornerSelected;
            set { upperRightCornerSelected = value; NotifyPropertyChanged(nameof(UpperRightCornerSelected), true); }
        }

        public bool LowerLeftCornerSelected
        {
            get => lowerLeftCornerSelected;
            set { lowerLeftCornerSelected = value; NotifyPropertyChanged(nameof(LowerLeftCornerSelected), true); }
        }

        public bool LowerRightCornerSelected
        {
            get => lowerRightCornerSelected;
            set { lowerRightCornerSelected = value; NotifyPropertyChanged(nameof(LowerRightCornerSelected), true); }
        }

        /// <summary>
        /// Recomputed from the four flags on each read. The corner setters raise only their own
        /// names, never this one.
        /// </summary>
        public bool AllCornersAreSelected => upperLeftCornerSelected && upperRightCornerSelected && lowerLeftCornerSelected && lowerRightCornerSelected;

        public SmartNumericValue<int> XPadOffset
        {
            get => xPadOffset;
            set
            {
                xPadOffset = (int)value.Compute();
                NotifyPropertyChanged(nameof(XPadOffset), true);
            }
        }

        public SmartNumericValue<int> YPadOffset
        {
            get => yPadOffset;
            set
            {
                yPadOffset = (int)value.Compute();
                NotifyPropertyChanged(nameof(YPadOffset), true);
            }
        }

        public SmartNumericValue<int> DonutOuterDiameter
        {
            get => donutOuterDiameter;
            set
            {
                donutOuterDiameter = (int)value.Compute();
                NotifyPropertyChanged(nameof(DonutOuterDiameter), true);
            }
        }

        public SmartNumericValue<int> DonutWidth
        {
            get => donutWidth;
            set
            {
                donutWidth = (int)value.Compute();
                NotifyPropertyChanged(nameof(DonutWidth), true);
            }
        }

        public bool IsDefinedValueShape
        {
            get => isDefinedValueShape;
            set { isDefinedValueShape = value; NotifyPropertyChanged(nameof(IsDefinedValueShape)); }
        }

        public bool IsDefinedX
        {
            get => isDefinedX;
            set { isDefinedX = value; NotifyPropertyChanged(nameof(IsDefinedX)); }
        }

        public bool IsDefinedY
        {
            get => isDefinedY;
            set { isDefinedY = value; NotifyPropertyChanged(nameof(IsDefinedY)); }
        }

        public bool IsDefinedValueCornerRadius
        {
            get => isDefinedValueCornerRadius;
            set { isDefinedValueCornerRadius = value; NotifyPropertyChanged(nameof(IsDefinedValueCornerRadius)); }
        }

        public bool IsDefinedCorners
        {
            get => isDefinedCorners;
            set { isDefinedCorners = value; NotifyPropertyChanged(nameof(IsDefinedCorners)); }
        }

        public bool IsDefinedPadOffset
        {
            get => isDefinedPadOffset;
            set { isDefinedPadOffset = value; NotifyPropertyChanged(nameof(IsDefinedPadOffset)); }
        }

        public bool IsDefinedDonut
        {
            get => isDefinedDonut;
            set { isDefinedDonut = value; NotifyPropertyChanged(nameof(IsDefinedDonut)); }
        }

        /// <summary>
        /// True only when all seven groups are defined; one false flag makes the whole row
        /// undefined.
        /// </summary>
        public virtual bool IsDefinedValue => isDefinedValueShape && isDefinedX && isDefinedY && isDefinedValueCornerRadius
                                              && isDefinedCorners && isDefinedPadOffset && isDefinedDonut;

        /// <summary>
        /// A null definedValue sets each flag to whether the wrappers of this type in the list
        /// agree on that value; true or false forces every flag.
        /// </summary>
        public virtual bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
        {
            // OfType keeps wrappers of this type and of any derived layer kind and ignores every
            // other object. A null sequence throws from OfType.
            var list = wrappers.OfType<PcbSizeAndShapeWrapper>().ToList();
            bool shapeDefined = definedValue ?? GetDefinedValue(list, p => p.Shape);
            bool xDefined = definedValue ?? GetDefinedValue(list, p => (int)p.X);
            bool yDefined = definedValue ?? GetDefinedValue(list, p => (int)p.Y);
            // The corner-radius key compares only the number in force, widened to double by the
            // conditional. Two layers at 200 absolute with stored percentages of 25 and 50 give
            // the same key, (false, 200, legacy).
            bool cornerRadiusDefined = definedValue ?? GetDefinedValue(list, p => (p.cornerRadiusUsePercent, p.cornerRadiusUsePercent ? p.cornerRadiusPercentage : p.cornerRadiusValue, p.cornerRadiusLegacy));
            bool cornersDefined = definedValue ?? GetDefinedValue(list, p => (p.upperLeftCornerSelected, p.upperRightCornerSelected, p.lowerLeftCornerSelected, p.lowerRightCornerSelected));
            bool offsetDefined = definedValue ?? GetDefinedValue(list, p => (p.xPadOffset, p.yPadOffset));
            bool donutDefined = definedValue ?? GetDefinedValue(list, p => (p.donutOuterDiameter, p.donutWidth));

            // The flags are set through the properties, so every wrapper raises one change per
            // group even when a flag keeps its value.
            foreach (var wrapper in list)
            {
                wrapper.IsDefinedValueShape = shapeDefined;
                wrapper.IsDefinedX = xDefined;
                wrapper.IsDefinedY = yDefined;
                wrapper.IsDefinedValueCornerRadius = cornerRadiusDefined;
                wrapper.IsDefinedCorners = cornersDefined;
                wrapper.IsDefinedPadOffset = offsetDefined;
                wrapper.IsDefinedDonut = donutDefined;
            }

            // Reports this wrapper's own flags. They reflect the new values only if this wrapper
            // was in the list, and an empty list leaves every flag, and therefore the result, as
            // it was.
            return IsDefinedValue;
        }

        /// <summary>The shapes offered for the layer; a mask layer puts its expansion choices first.</summary>
        protected virtual void PopulateAvailableShapes(ObservableCollection<KeyValuePair<int, string>> availableShapesCollection)
        {
            // Listed in display order, not code order: the chamfered rectangle (102) comes before
            // the donut (101).
            availableShapesCollection.Add(new KeyValuePair<int, string>(RoundedShape, Resources.PadShape_Rounded));
            availableShapesCollection.Add(new KeyValuePair<int, string>(RectangularShape, Resources.PadShape_Rectangular));
            availableShapesCollection.Add(new KeyValuePair<int, string>(OctagonalShape, Resources.PadShape_Octagonal));
            availableShapesCollection.Add(new KeyValuePair<int, string>(RoundedRectangularShape, Resources.PadShape_RoundedRectangular));
            availableShapesCollection.Add(new KeyValuePair<int, string>(ChamferedRectangleShape, Resources.PadShape_ChamferedRectangle));
            availableShapesCollection.Add(new KeyValuePair<int, string>(DonutShape, Resources.PadShape_Donut));
            availableShapesCollection.Add(new KeyValuePair<int, string>(CustomShape, Resources.PadShape_CustomShape));
        }

        /// <summary>Copies a snapshot into the fields without notifications.</summary>
        protected void ApplyStateBase(WrapperState state)
        {
            // At construction, a null name leaves layerName null, and the rest of the state is
            // still copied.
            if (state.LayerName != null)
            {
                layerName = state.LayerName;
            }
            // The fields are written directly, so cornerRadiusUsePercent comes from the state, not
            // from whichever radius was set last. A wrapper already on screen needs
            // NotifyAllPropertiesChanged after this call.
            LayerId = state.LayerId;
            LayerColor = state.LayerColor;
            shape = state.Shape;
            x = state.X;
            y = state.Y;
            cornerRadiusLegacy = state.CornerRadiusLegacy;
            cornerRadiusValue = state.CornerRadiusValue;
            cornerRadiusPercentage = state.CornerRadiusPercentage;
            cornerRadiusUsePercent = state.CornerRadiusUsePercent;
            upperLeftCornerSelected = state.UpperLeftCornerSelected;
            upperRightCornerSelected = state.UpperRightCornerSelected;
            lowerLeftCornerSelected = state.LowerLeftCornerSelected;
            lowerRightCornerSelected = state.LowerRightCornerSelected;
            xPadOffset = state.XPadOffset;
            yPadOffset = state.YPadOffset;
            donutOuterDiameter = state.DonutOuterDiameter;
            donutWidth = state.DonutWidth;
        }

        /// <summary>
        /// Announces every value ApplyStateBase can change, each with the one-argument form.
        /// LayerName, IsEnabled, the IsDefined flags and Description are not raised.
        /// </summary>
        protected virtual void NotifyAllPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(LayerId));
            NotifyPropertyChanged(nameof(LayerColor));
            NotifyPropertyChanged(nameof(Shape));
            NotifyPropertyChanged(nameof(X));
            NotifyPropertyChanged(nameof(Y));
            NotifyPropertyChanged(nameof(CornerRadiusLegacy));
            NotifyPropertyChanged(nameof(CornerRadiusValue));
            NotifyPropertyChanged(nameof(CornerRadiusPercentage));
            NotifyPropertyChanged(nameof(CornerRadiusComplexValue));
            NotifyPropertyChanged(nameof(UpperLeftCornerSelected));
            NotifyPropertyChanged(nameof(UpperRightCornerSelected));
            NotifyPropertyChanged(nameof(LowerLeftCornerSelected));
            NotifyPropertyChanged(nameof(LowerRightCornerSelected));
            NotifyPropertyChanged(nameof(XPadOffset));
            NotifyPropertyChanged(nameof(YPadOffset));
            NotifyPropertyChanged(nameof(DonutOuterDiameter));
            NotifyPropertyChanged(nameof(DonutWidth));
        }

        /// <summary>
        /// The host shape of a shape code; an unknown code is a plain rectangle. A shape the host
        /// names two ways reads as one code and is written under its first name.
        /// </summary>
        public static TShape GetShapeType(int shapeCode)
        {
            // A linear search of the table: code 102 gives eCustom, code 1 gives eRounded from its
            // first row, and code 0 gives eRectangular.
            foreach (var item in ShapeCodes)
            {
                if (item.Code == shapeCode)
                {
                    return item.Shape;
                }
            }
            return TShape.eRectangular;
        }

        public static TShapeSubKind GetShapeSubKind(int shapeCode)
        {
            // Only the custom codes carry a sub-kind: 101 gives eSubKindDonut and 102 gives
            // eSubKindRoundRectangleAngledEdge. Code 103, every plain code and every unknown code
            // give eNone.
            foreach (var item in ShapeCodes)
            {
                if (item.Code == shapeCode)
                {
                    return item.SubKind;
                }
            }
            return TShapeSubKind.eNone;
        }

        /// <summary>The shape code of a host shape and sub-kind; no shape is 0.</summary>
        public static int GetShapeCode(TShape shape, TShapeSubKind subKind)
        {
            // Custom shapes are matched by sub-kind alone. A sub-kind with no row falls back to
            // 103, so every eCustom reads as one of the custom codes.
            if (shape == TShape.eCustom)
            {
                foreach (var item in ShapeCodes)
                {
                    if (item.Shape == TShape.eCustom && item.SubKind == subKind)
                    {
                        return item.Code;
                    }
                }
                return CustomShape;
            }
            // Plain shapes ignore the sub-kind. eRound finds the second row for code 1 and
            // eRoundRectangular the row for code 9, so both spellings read as the same code.
            foreach (var item in ShapeCodes)
            {
                if (item.Shape == shape)
                {
                    return item.Code;
                }
            }
            return 0;
        }

        public override string ToString()
        {
            // While the base's WrappedObject is null, the row shows EmptyValue instead of sizes.
            if (WrappedObject == null)
            {
                return EmptyValue;
            }

            // X and Y pass through the length converter in the current measurement system, after
            // the layer name and a dot.
            LengthValueConverter valueConv = new LengthValueConverter();
            return $"{LayerName}. X:{valueConv.Convert(X, MeasurementSystem)}, Y:{valueConv.Convert(Y, MeasurementSystem)}";
        }

        /// <summary>A snapshot of one layer's size and shape, read from the data object.</summary>
        public class WrapperState
        {
            public WrapperState(string layerName, TV7_Layer layer, IPcbLayerSizeAndShapeDataObject pcbDataObject)
            {
                // Reads every value for the layer from the data object once, at construction. The
                // properties stay settable, so a state can be adjusted before ApplyStateBase
                // copies it.
                LayerName = layerName;
                LayerColor = layer.LayerColor().PcbColorToColor();
                LayerId = layer.ID;
                // GetShapeCode folds the host's shape and custom sub-kind into one code; a plain
                // shape with no row becomes 0.
                Shape = GetShapeCode(pcbDataObject.GetStackShapeOnLayer(layer), pcbDataObject.GetCustomShapeKind(layer));
                X = pcbDataObject.GetXStackSizeOnLayer(layer);
                Y = pcbDataObject.GetYStackSizeOnLayer(layer);
                CornerRadiusLegacy = pcbDataObject.GetCornerRadiusStackSizeOnLayerLegacy(layer);
                CornerRadiusValue = pcbDataObject.GetStackCRSizeOnLayer(layer);
                CornerRadiusPercentage = pcbDataObject.GetStackCRPctExOnLayer(layer);
                CornerRadiusUsePercent = pcbDataObject.GetStackCRUsePercentOnLayer(layer);
                UpperLeftCornerSelected = pcbDataObject.GetCustomShapeUpperLeftCornerSelected(layer);
                UpperRightCornerSelected = pcbDataObject.GetCustomShapeUpperRightCornerSelected(layer);
                LowerLeftCornerSelected = pcbDataObject.GetCustomShapeLowerLeftCornerSelected(layer);
                LowerRightCornerSelected = pcbDataObject.GetCustomShapeLowerRightCornerSelected(layer);
                XPadOffset = pcbDataObject.GetXPadOffsetOnLayer(layer);
                YPadOffset = pcbDataObject.GetYPadOffsetOnLayer(layer);
                DonutOuterDiameter = pcbDataObject.GetDonutOuterDiameterOnLayer(layer);
                DonutWidth = pcbDataObject.GetDonutWidthOnLayer(layer);
            }

            public string LayerName { get; set; }
            public uint LayerId { get; set; }
            public Color LayerColor { get; set; }
            public int Shape { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
            public byte CornerRadiusLegacy { get; set; }
            public int CornerRadiusValue { get; set; }
            public double CornerRadiusPercentage { get; set; }
            public bool CornerRadiusUsePercent { get; set; }
            public bool UpperLeftCornerSelected { get; set; }
            public bool UpperRightCornerSelected { get; set; }
            public bool LowerLeftCornerSelected { get; set; }
            public bool LowerRightCornerSelected { get; set; }
            public int XPadOffset { get; set; }
            public int YPadOffset { get; set; }
            public int DonutOuterDiameter { get; set; }
            public int DonutWidth { get; set; }
        }
    }
}
