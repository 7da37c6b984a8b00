// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.TextBox: the plain WPF TextBox with the library's corner radii.
using System.Windows;
using System.Windows.Input;

namespace Melnotro.Controls.Wpf
{
    public class TextBox : System.Windows.Controls.TextBox
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(CornerRadius), typeof(TextBox), new PropertyMetadata(default(CornerRadius)));

        public static readonly DependencyProperty CornerRadiusFocusedBorderProperty = DependencyProperty.Register(
            "CornerRadiusFocusedBorder", typeof(CornerRadius), typeof(TextBox), new PropertyMetadata(default(CornerRadius)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public CornerRadius CornerRadiusFocusedBorder
        {
            get { return (CornerRadius)GetValue(CornerRadiusFocusedBorderProperty); }
            set { SetValue(CornerRadiusFocusedBorderProperty, value); }
        }

        /// <summary>Raised when Escape drops the edit.</summary>
        public event RoutedEventHandler CancelEdit;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                CancelEdit?.Invoke(this, new RoutedEventArgs());
            base.OnKeyDown(e);
        }
    }
}
