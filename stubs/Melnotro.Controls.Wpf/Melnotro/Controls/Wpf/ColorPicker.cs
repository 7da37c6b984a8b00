// Stand-in for the host's Melnotro.Controls.Wpf.ColorPicker: a control that edits a colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf
{
    public class ColorPicker : Control
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorPicker), new FrameworkPropertyMetadata(default(Color), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
    }
}
