/*
 * Sets the attached text block's MaxHeight from a value given in device-independent units, scaled
 * by the display's vertical device transform. The scaling is applied each time the text block
 * raises Loaded.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;

using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class TextBlockMaxHeightDpiBehavior : Behavior<Melnotro.Controls.Wpf.TextBlock>
    {
        /// <summary>
        /// The default is 0, and there is no change callback, so a new value only takes effect on
        /// the next Loaded event.
        /// </summary>
        public static readonly DependencyProperty MaxHeightProperty =
            DependencyProperty.Register(
                "MaxHeight",
                typeof(double),
                typeof(TextBlockMaxHeightDpiBehavior),
                new PropertyMetadata((double)0));

        public double MaxHeight
        {
            get { return (double)GetValue(MaxHeightProperty); }
            set { SetValue(MaxHeightProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustHeight();
        }

        private void AdjustHeight()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // Without a presentation source the element is not yet connected to a display, so
            // nothing is changed.
            PresentationSource source = PresentationSource.FromVisual(AssociatedObject);
            if (source == null)
            {
                return;
            }

            // M22 is the vertical scale to device pixels. At 150% scaling it is 1.5, so a
            // MaxHeight of 100 becomes 150.
            AssociatedObject.MaxHeight = this.MaxHeight * source.CompositionTarget.TransformToDevice.M22;
        }
    }
}
