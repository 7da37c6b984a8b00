// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.HighlightTextBlock: the attached text a text block highlights.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class HighlightTextBlock
    {
        public static readonly DependencyProperty HighlightTextProperty =
            DependencyProperty.RegisterAttached("HighlightText", typeof(string), typeof(HighlightTextBlock), new PropertyMetadata(null));

        public static string GetHighlightText(DependencyObject element) => (string)element.GetValue(HighlightTextProperty);

        public static void SetHighlightText(DependencyObject element, string value) => element.SetValue(HighlightTextProperty, value);
    }
}
