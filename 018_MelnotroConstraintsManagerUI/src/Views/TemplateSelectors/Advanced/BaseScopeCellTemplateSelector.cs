/*
 * Finds a DataTemplate by resource key from a given element and memoises it in a static dictionary
 * that every instance of this selector and its subclasses share.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors.Advanced
{
    public class BaseScopeCellTemplateSelector : DataTemplateSelector
    {
        private static readonly Dictionary<string, DataTemplate> cacheDataTemplates = new Dictionary<string, DataTemplate>();

        protected DataTemplate TryGetDataTemplate(string nameTemplate, FrameworkElement element)
        {
            DataTemplate template;
            if (cacheDataTemplates.TryGetValue(nameTemplate, out template))
            {
                return template;
            }

            DataTemplate result = element.TryFindResource(nameTemplate) as DataTemplate;
            // Misses are cached as null too. The key is the name alone, so the first element's
            // lookup fixes the result for every later element.
            cacheDataTemplates.Add(nameTemplate, result);

            return result;
        }
    }
}
