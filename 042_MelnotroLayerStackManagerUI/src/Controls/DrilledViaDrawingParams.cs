/*
 * Holds the sizes, brushes and an icon used to draw a drilled via, stored as dependency properties
 * so each value can come from XAML, a style or a binding. The class only stores values. No
 * registration passes metadata, so there are no change callbacks, no validation and no coercion.
 * An unset double reads 0.0, and an unset Brush or DrawingImage reads null, so any code that draws
 * from these values has to handle those defaults itself.
 */
using System.Windows;
using System.Windows.Media;

namespace Melnotro.LayerStackManager.UI.Controls
{
    /// <summary>
    /// Deriving from DependencyObject is what gives every property below its GetValue and SetValue
    /// storage. It also ties each instance to the thread that created it.
    /// </summary>
    public class DrilledViaDrawingParams : DependencyObject
    {
        /// <summary>
        /// Each registered name must match its CLR wrapper below for XAML and bindings to resolve
        /// it. The owner type keeps these properties apart from the same-named ones that
        /// MicroViaDrawingParams registers.
        /// </summary>
        public static readonly DependencyProperty HoleDiaProperty = DependencyProperty.Register("HoleDia", typeof(double), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty ViaDiaProperty = DependencyProperty.Register("ViaDia", typeof(double), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty BackDrillDiaProperty = DependencyProperty.Register("BackDrillDia", typeof(double), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty BackDrillOutlineThicknessProperty = DependencyProperty.Register("BackDrillOutlineThickness", typeof(double), typeof(DrilledViaDrawingParams));
        /// <summary>
        /// Like every double here, this accepts negative numbers, NaN and infinity, because no
        /// validate callback is registered.
        /// </summary>
        public static readonly DependencyProperty BackDrillStubHeightProperty = DependencyProperty.Register("BackDrillStubHeight", typeof(double), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty PlatingThicknessProperty = DependencyProperty.Register("PlatingThickness", typeof(double), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty PlatingOutlineThicknessProperty = DependencyProperty.Register("PlatingOutlineThickness", typeof(double), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty OverlapSpacingProperty = DependencyProperty.Register("OverlapSpacing", typeof(double), typeof(DrilledViaDrawingParams));
        /// <summary>
        /// The brush properties default to null, and a null brush passed to WPF drawing calls
        /// paints nothing, so an unset brush leaves that part of the drawing invisible rather than
        /// failing.
        /// </summary>
        public static readonly DependencyProperty PlatingBrushProperty = DependencyProperty.Register("PlatingBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty PlatingOutlineBrushProperty = DependencyProperty.Register("PlatingOutlineBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty HoleBrushProperty = DependencyProperty.Register("HoleBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty DrillBiteOutlineBrushProperty = DependencyProperty.Register("DrillBiteOutlineBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty DrillBiteBrushProperty = DependencyProperty.Register("DrillBiteBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty DrillBiteConeBrushProperty = DependencyProperty.Register("DrillBiteConeBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        public static readonly DependencyProperty CorruptedOutlineBrushProperty = DependencyProperty.Register("CorruptedOutlineBrush", typeof(Brush), typeof(DrilledViaDrawingParams));
        /// <summary>
        /// The property type is DrawingImage, so a bitmap image cannot be stored here. SetValue
        /// throws ArgumentException when given a value of another type.
        /// </summary>
        public static readonly DependencyProperty CorruptedViaIconProperty = DependencyProperty.Register("CorruptedViaIcon", typeof(DrawingImage), typeof(DrilledViaDrawingParams));

        /// <summary>
        /// The wrappers only call GetValue and SetValue. Bindings, styles and XAML go straight to
        /// the property system and bypass them, so logic added to a setter here would not run for
        /// values set those ways.
        /// </summary>
        public double HoleDia { get { return (double)GetValue(HoleDiaProperty); } set { SetValue(HoleDiaProperty, value); } }
        public double ViaDia { get { return (double)GetValue(ViaDiaProperty); } set { SetValue(ViaDiaProperty, value); } }
        public double BackDrillDia { get { return (double)GetValue(BackDrillDiaProperty); } set { SetValue(BackDrillDiaProperty, value); } }
        public double BackDrillOutlineThickness { get { return (double)GetValue(BackDrillOutlineThicknessProperty); } set { SetValue(BackDrillOutlineThicknessProperty, value); } }
        public double BackDrillStubHeight { get { return (double)GetValue(BackDrillStubHeightProperty); } set { SetValue(BackDrillStubHeightProperty, value); } }
        public double PlatingThickness { get { return (double)GetValue(PlatingThicknessProperty); } set { SetValue(PlatingThicknessProperty, value); } }
        public double PlatingOutlineThickness { get { return (double)GetValue(PlatingOutlineThicknessProperty); } set { SetValue(PlatingOutlineThicknessProperty, value); } }
        public double OverlapSpacing { get { return (double)GetValue(OverlapSpacingProperty); } set { SetValue(OverlapSpacingProperty, value); } }
        public Brush PlatingBrush { get { return (Brush)GetValue(PlatingBrushProperty); } set { SetValue(PlatingBrushProperty, value); } }
        public Brush PlatingOutlineBrush { get { return (Brush)GetValue(PlatingOutlineBrushProperty); } set { SetValue(PlatingOutlineBrushProperty, value); } }
        public Brush HoleBrush { get { return (Brush)GetValue(HoleBrushProperty); } set { SetValue(HoleBrushProperty, value); } }
        public Brush DrillBiteOutlineBrush { get { return (Brush)GetValue(DrillBiteOutlineBrushProperty); } set { SetValue(DrillBiteOutlineBrushProperty, value); } }
        public Brush DrillBiteBrush { get { return (Brush)GetValue(DrillBiteBrushProperty); } set { SetValue(DrillBiteBrushProperty, value); } }
        public Brush DrillBiteConeBrush { get { return (Brush)GetValue(DrillBiteConeBrushProperty); } set { SetValue(DrillBiteConeBrushProperty, value); } }
        public Brush CorruptedOutlineBrush { get { return (Brush)GetValue(CorruptedOutlineBrushProperty); } set { SetValue(CorruptedOutlineBrushProperty, value); } }
        public DrawingImage CorruptedViaIcon { get { return (DrawingImage)GetValue(CorruptedViaIconProperty); } set { SetValue(CorruptedViaIconProperty, value); } }
    }
}
