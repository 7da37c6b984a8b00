/*
 * The static constructor merges the views' resource dictionary into the theme on first use of the
 * class. AddResources merges more provider dictionaries, and Resources returns the current theme's
 * resources.
 */
using System.Collections.Generic;
using Melnotro.Controls.Wpf.Themes;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views;

public static class SharedDictionaryManager
{
    static SharedDictionaryManager()
    {
        ThemeManager.MergedDictionary(ThemeManager.GetAssemblyDictionary("InteractiveProperties.Views;component/Resources/Resources.xaml"));
    }

    internal static ResourceDictionary Resources => ThemeManager.CurrentThemeResources;

    public static void AddResources(IEnumerable<ResourceDictionary> providerResources)
    {
        foreach (var resource in providerResources)
        {
            ThemeManager.MergedDictionary(resource);
        }
    }
}
