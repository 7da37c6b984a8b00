// Stand-in for the host's Melnotro.Controls.Wpf.Help: the help topic name attached to a window or control.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class Help
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(Help));

        public static string GetName(DependencyObject element) => (string)element.GetValue(NameProperty);

        public static void SetName(DependencyObject element, string value) => element.SetValue(NameProperty, value);
    }
}
