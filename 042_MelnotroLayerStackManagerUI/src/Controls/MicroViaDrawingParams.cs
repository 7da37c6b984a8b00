/*
 * Holds the sizes, brushes and an icon used to draw a micro via, stored as dependency properties
 * so they can be set from XAML, styles or bindings. The hole is described by a start diameter and
 * an end diameter instead of a single one, and there are no back-drill or drill-bit entries. No
 * metadata is registered. Unset doubles therefore read 0.0, unset brushes and the icon read null,
 * and nothing is validated or coerced.
 */
using System.Windows;
using System.Windows.Media;

namespace Melnotro.LayerStackManager.UI.Controls
{
    /// <summary>
    /// Not sealed: SkipMicroViaDrawingParams and StaggeredMicroViaDrawingParams derive from it.
    /// Each property registered here is inherited by those subclasses and read through the same
    /// wrappers.
    /// </summary>
    public class MicroViaDrawingParams : DependencyObject
    {
        /// <summary>
        /// HoleStartDia and HoleEndDia are independent values. Nothing keeps one larger than the
        /// other, and equal values are accepted.
        /// </summary>
        public static readonly DependencyProperty HoleStartDiaProperty = DependencyProperty.Register("HoleStartDia", typeof(double), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty HoleEndDiaProperty = DependencyProperty.Register("HoleEndDia", typeof(double), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty ViaDiaProperty = DependencyProperty.Register("ViaDia", typeof(double), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty PlatingThicknessProperty = DependencyProperty.Register("PlatingThickness", typeof(double), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty PlatingOutlineThicknessProperty = DependencyProperty.Register("PlatingOutlineThickness", typeof(double), typeof(MicroViaDrawingParams));
        /// <summary>
        /// OverlapSpacing, like the other doubles, accepts negative numbers, NaN and infinity,
        /// because no validate callback is registered.
        /// </summary>
        public static readonly DependencyProperty OverlapSpacingProperty = DependencyProperty.Register("OverlapSpacing", typeof(double), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty PlatingBrushProperty = DependencyProperty.Register("PlatingBrush", typeof(Brush), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty PlatingOutlineBrushProperty = DependencyProperty.Register("PlatingOutlineBrush", typeof(Brush), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty HoleBrushProperty = DependencyProperty.Register("HoleBrush", typeof(Brush), typeof(MicroViaDrawingParams));
        /// <summary>
        /// A null brush here or in the other brush properties paints nothing when handed to WPF
        /// drawing calls.
        /// </summary>
        public static readonly DependencyProperty CorruptedOutlineBrushProperty = DependencyProperty.Register("CorruptedOutlineBrush", typeof(Brush), typeof(MicroViaDrawingParams));
        public static readonly DependencyProperty CorruptedViaIconProperty = DependencyProperty.Register("CorruptedViaIcon", typeof(DrawingImage), typeof(MicroViaDrawingParams));

        /// <summary>
        /// Bindings and styles set values through the property system rather than through these
        /// wrappers, so code placed in a setter would be skipped for them.
        /// </summary>
        public double HoleStartDia { get { return (double)GetValue(HoleStartDiaProperty); } set { SetValue(HoleStartDiaProperty, value); } }
        public double HoleEndDia { get { return (double)GetValue(HoleEndDiaProperty); } set { SetValue(HoleEndDiaProperty, value); } }
        public double ViaDia { get { return (double)GetValue(ViaDiaProperty); } set { SetValue(ViaDiaProperty, value); } }
        public double PlatingThickness { get { return (double)GetValue(PlatingThicknessProperty); } set { SetValue(PlatingThicknessProperty, value); } }
        public double PlatingOutlineThickness { get { return (double)GetValue(PlatingOutlineThicknessProperty); } set { SetValue(PlatingOutlineThicknessProperty, value); } }
        public double OverlapSpacing { get { return (double)GetValue(OverlapSpacingProperty); } set { SetValue(OverlapSpacingProperty, value); } }
        public Brush PlatingBrush { get { return (Brush)GetValue(PlatingBrushProperty); } set { SetValue(PlatingBrushProperty, value); } }
        public Brush PlatingOutlineBrush { get { return (Brush)GetValue(PlatingOutlineBrushProperty); } set { SetValue(PlatingOutlineBrushProperty, value); } }
        public Brush HoleBrush { get { return (Brush)GetValue(HoleBrushProperty); } set { SetValue(HoleBrushProperty, value); } }
        public Brush CorruptedOutlineBrush { get { return (Brush)GetValue(CorruptedOutlineBrushProperty); } set { SetValue(CorruptedOutlineBrushProperty, value); } }
        public DrawingImage CorruptedViaIcon { get { return (DrawingImage)GetValue(CorruptedViaIconProperty); } set { SetValue(CorruptedViaIconProperty, value); } }
    }
}
