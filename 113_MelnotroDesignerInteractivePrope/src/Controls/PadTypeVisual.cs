/*
 * Declares a WPF control that shows a pad's hole and takes its look from a default style keyed to
 * its own type. Its hole width, size, rotation, type and measurement system are dependency
 * properties, so a template or binding can read and drive them. The control itself holds no
 * drawing logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls
{
    public class PadTypeVisual : Control
    {
        /// <summary>
        /// Grey brush built once in the static constructor and used as this control's default
        /// Foreground.
        /// </summary>
        private static readonly Brush DefaultForeground;

        /// <summary>
        /// Width and size default to a SmartNumericValue&lt;int&gt; made with its parameterless
        /// constructor, and that one metadata instance is shared by every PadTypeVisual that leaves
        /// the property unset.
        /// </summary>
        public static readonly DependencyProperty HoleWidthProperty = DependencyProperty.Register("HoleWidth", typeof(SmartNumericValue<int>), typeof(PadTypeVisual),
                                                                                                  new PropertyMetadata(new SmartNumericValue<int>()));
        /// <summary>
        /// Rotation defaults to a value built from 0.
        /// </summary>
        public static readonly DependencyProperty HoleRotationProperty = DependencyProperty.Register("HoleRotation", typeof(SmartNumericValue<double>), typeof(PadTypeVisual),
                                                                                                     new PropertyMetadata(new SmartNumericValue<double>(0)));
        public static readonly DependencyProperty HoleSizeProperty = DependencyProperty.Register("HoleSize", typeof(SmartNumericValue<int>), typeof(PadTypeVisual),
                                                                                                new PropertyMetadata(new SmartNumericValue<int>()));
        public static readonly DependencyProperty HoleTypeProperty = DependencyProperty.Register("HoleType", typeof(TExtendedHoleType), typeof(PadTypeVisual),
                                                                                                 new PropertyMetadata(default(TExtendedHoleType)));
        /// <summary>
        /// Without a local or styled value, the control reports Metric.
        /// </summary>
        public static readonly DependencyProperty MeasurementSystemProperty = DependencyProperty.Register("MeasurementSystem", typeof(MeasurementSystem), typeof(PadTypeVisual),
                                                                                                          new PropertyMetadata(MeasurementSystem.Metric));

        static PadTypeVisual()
        {
            // The brush is created before the Foreground override below, which takes it as its
            // default value.
            DefaultForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#828181");

            // Points the default style key at this type so WPF looks up a PadTypeVisual style
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PadTypeVisual), new FrameworkPropertyMetadata(typeof(PadTypeVisual)));
            ForegroundProperty.OverrideMetadata(typeof(PadTypeVisual), new FrameworkPropertyMetadata(DefaultForeground));
        }

        /// <summary>
        /// Each CLR property below only forwards to GetValue and SetValue, so values set through
        /// bindings or styles bypass these accessors.
        /// </summary>
        public MeasurementSystem MeasurementSystem
        {
            get { return (MeasurementSystem)GetValue(MeasurementSystemProperty); }
            set { SetValue(MeasurementSystemProperty, value); }
        }

        public SmartNumericValue<int> HoleWidth
        {
            get { return (SmartNumericValue<int>)GetValue(HoleWidthProperty); }
            set { SetValue(HoleWidthProperty, value); }
        }

        public SmartNumericValue<double> HoleRotation
        {
            get { return (SmartNumericValue<double>)GetValue(HoleRotationProperty); }
            set { SetValue(HoleRotationProperty, value); }
        }

        public SmartNumericValue<int> HoleSize
        {
            get { return (SmartNumericValue<int>)GetValue(HoleSizeProperty); }
            set { SetValue(HoleSizeProperty, value); }
        }

        public TExtendedHoleType HoleType
        {
            get { return (TExtendedHoleType)GetValue(HoleTypeProperty); }
            set { SetValue(HoleTypeProperty, value); }
        }
    }
}
