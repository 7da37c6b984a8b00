// Stand-in for the host WPF control library's window placement helpers: size and position kept under a registry key.
using Microsoft.Win32;

namespace Melnotro.Controls.Wpf
{
    public static class WindowSettingsExtensions
    {
        /// <summary>Stores the window's size under the key, e.g. HKEY_CURRENT_USER\...\PrintPreview.</summary>
        public static void SaveWindowSettings(this System.Windows.Window window, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            Registry.SetValue(key, "Width", (int)window.ActualWidth);
            Registry.SetValue(key, "Height", (int)window.ActualHeight);
        }

        /// <summary>Applies a stored size; false when none is stored, so the caller applies its defaults.</summary>
        public static bool TryApplyRegistrySettingsToTheWindow(this System.Windows.Window window, string key, double? defaultHeight, double? defaultWidth)
        {
            if (!(Registry.GetValue(key, "Width", null) is int width) || !(Registry.GetValue(key, "Height", null) is int height))
            {
                return false;
            }

            window.Width = width;
            window.Height = height;
            return true;
        }

        public static void CenterWindowOnMouseScreen(this System.Windows.Window window)
        {
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
    }
}
