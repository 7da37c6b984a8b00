/*
 * Adds a SkipBrush to the micro via drawing parameters, registered on this subclass so only skip
 * instances carry it; it reads null until set.
 */
using System.Windows;
using System.Windows.Media;

namespace Melnotro.LayerStackManager.UI.Controls
{
    public class SkipMicroViaDrawingParams : MicroViaDrawingParams
    {
        public static readonly DependencyProperty SkipBrushProperty = DependencyProperty.Register("SkipBrush", typeof(Brush), typeof(SkipMicroViaDrawingParams));

        public Brush SkipBrush { get { return (Brush)GetValue(SkipBrushProperty); } set { SetValue(SkipBrushProperty, value); } }
    }
}
