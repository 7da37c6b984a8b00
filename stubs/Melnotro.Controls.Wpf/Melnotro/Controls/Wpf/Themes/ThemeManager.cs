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
    }
}
