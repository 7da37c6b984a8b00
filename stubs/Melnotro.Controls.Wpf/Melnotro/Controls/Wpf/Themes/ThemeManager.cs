// Stand-in for the host's Melnotro.Controls.Wpf.Themes.ThemeManager: the resource dictionaries that plug-ins merge
// into the host's theme, kept as their relative pack URIs (the stand-in host has no WPF application).
using System;
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf.Themes
{
    public static class ThemeManager
    {
        public static List<Uri> MergedDictionaries { get; } = new List<Uri>();

        public static Uri GetAssemblyDictionary(string path) => new Uri(path, UriKind.Relative);

        public static void MergedDictionary(Uri dictionary) => MergedDictionaries.Add(dictionary);

        // Held apart so that the class loads where WPF is missing (Mono) until the resources are asked for.
        private static class Themed { internal static readonly System.Windows.ResourceDictionary Resources = new System.Windows.ResourceDictionary(); }

        public static System.Windows.ResourceDictionary CurrentThemeResources => Themed.Resources;

        public static void MergedDictionary(System.Windows.ResourceDictionary dictionary) => CurrentThemeResources.MergedDictionaries.Add(dictionary);

        /// <summary>The id of the theme's layout (light or dark), which themed resources are named by.</summary>
        public static string LayoutId { get; set; } = "Light";
    }
}
