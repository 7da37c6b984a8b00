/*
 * Adds a Pitch distance to the micro via drawing parameters, registered on this subclass with no
 * metadata, so it reads 0.0 until set.
 */
using System.Windows;

namespace Melnotro.LayerStackManager.UI.Controls
{
    public class StaggeredMicroViaDrawingParams : MicroViaDrawingParams
    {
        public static readonly DependencyProperty PitchProperty = DependencyProperty.Register("Pitch", typeof(double), typeof(StaggeredMicroViaDrawingParams));

        public double Pitch { get { return (double)GetValue(PitchProperty); } set { SetValue(PitchProperty, value); } }
    }
}
