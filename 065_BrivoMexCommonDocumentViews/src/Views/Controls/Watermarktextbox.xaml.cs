/*
 * Code-behind for a text box that shows its watermark through a second, inner text box. When that
 * inner box raises the event wired to CopyProperties, the outer control's public property values
 * are copied onto it by reflection. After that, size and enabled changes on the outer control are
 * mirrored to it. Until then the inner box field is null and the mirroring handlers return early.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace BrivoMex.Common.DocumentViews.Views.Controls
{
    /// <summary>
    /// Interaction logic for Watermarktextbox.xaml
    /// </summary>
    public partial class WatermarkTextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(WatermarkTextBox), new PropertyMetadata(""));
        /// <summary>
        /// Skipped when copying: Text and Foreground keep the inner box's own values, and Width and
        /// Height are taken from the actual size instead.
        /// </summary>
        private static readonly string[] IgnoredProperties = { "Text", "Foreground", "Width", "Height"};
        
        private Melnotro.Controls.Wpf.TextBox watermarkBrushTextBox;
        
        public WatermarkTextBox()
        {
            InitializeComponent();
            SizeChanged += OnSizeChanged;
            IsEnabledChanged += OnIsEnabledChanged;
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(watermarkBrushTextBox == null) return;

            if (e.WidthChanged)
            {
                watermarkBrushTextBox.Width = e.NewSize.Width;
            }
            if (e.HeightChanged)
            {
                watermarkBrushTextBox.Height = e.NewSize.Height;
            }
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (watermarkBrushTextBox == null) return;

            watermarkBrushTextBox.IsEnabled = (bool)e.NewValue;
        }

        private void CopyProperties(object sender, RoutedEventArgs e)
        {
            watermarkBrushTextBox = sender as Melnotro.Controls.Wpf.TextBox;

            if(watermarkBrushTextBox == null) return;

            // Properties are matched by name only. A match is copied when the inner property has a
            // setter and the outer value is IConvertible, using Convert.ChangeType, so null
            // values, brushes and other non-convertible values are skipped.
            var controlProperties = this.GetType().GetProperties();
            var watermarkBrushTextBoxProperties = watermarkBrushTextBox.GetType().GetProperties();
            
            foreach (var watermarkBrushProperty in watermarkBrushTextBoxProperties)
            {
                if (IgnoredProperties.Contains(watermarkBrushProperty.Name)) continue;

                var controlProperty = controlProperties.FirstOrDefault(x => x.Name == watermarkBrushProperty.Name);
                if(controlProperty == null) continue;

                if(watermarkBrushProperty.SetMethod == null) continue;

                var value = controlProperty.GetValue(this);

                if (value is IConvertible)
                {
                    watermarkBrushProperty.SetValue(watermarkBrushTextBox, Convert.ChangeType(value, watermarkBrushProperty.PropertyType));
                }
            }

            // ActualWidth and ActualHeight give the rendered size, which OnSizeChanged keeps in
            // sync from here on.
            watermarkBrushTextBox.Width = ActualWidth;
            watermarkBrushTextBox.Height = ActualHeight;
        }
    }
}
