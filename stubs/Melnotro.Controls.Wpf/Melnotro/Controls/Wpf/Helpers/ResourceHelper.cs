// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Helpers.ResourceHelper: theme resources by key.
using System.Windows;
using System.Windows.Media;

namespace Melnotro.Controls.Wpf.Helpers
{
    public static class ResourceHelper
    {
        /// <summary>The application's brush under the key, or a black brush when the theme has none.</summary>
        public static SolidColorBrush GetSolidBrushByKey(string key)
        {
            return Application.Current?.TryFindResource(key) as SolidColorBrush ?? new SolidColorBrush(Colors.Black);
        }

        /// <summary>The application's resource under the key, or the type's default when the theme has none.</summary>
        public static T GetResourceByKey<T>(string key)
        {
            return Application.Current?.TryFindResource(key) is T value ? value : default(T);
        }
    }
}
