/*
 * Looks up a DataTemplate by key in the application's resources and caches it in a static
 * dictionary that all subclasses share.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class BaseDataTemplateSelector : DataTemplateSelector
    {
        private static readonly Dictionary<string, DataTemplate> cacheDataTemplates = new Dictionary<string, DataTemplate>();

        protected DataTemplate TryGetDataTemplate(string nameTemplate)
        {
            DataTemplate template;
            if (cacheDataTemplates.TryGetValue(nameTemplate, out template))
            {
                return template;
            }

            // When there is no current Application or no such key, null is cached and returned,
            // and later calls for that key return it without searching again.
            var result = Application.Current?.TryFindResource(nameTemplate) as DataTemplate;
            cacheDataTemplates.Add(nameTemplate, result);

            return result;
        }
    }
}
