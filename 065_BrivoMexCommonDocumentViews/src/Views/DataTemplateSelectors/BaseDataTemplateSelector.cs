/*
 * Resolves data templates by resource name for derived selectors and remembers each one found.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class BaseDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The cache is static, so it is shared by every derived selector and instance. The first
        /// element that resolves a name fixes the template returned for that name everywhere
        /// afterward.
        /// </summary>
        private static readonly Dictionary<string, DataTemplate> cacheDataTemplates = new Dictionary<string, DataTemplate>();

        protected DataTemplate TryGetDataTemplate(string nameTemplate, FrameworkElement element)
        {
            DataTemplate dataTemplate;
            if (cacheDataTemplates.TryGetValue(nameTemplate, out dataTemplate))
            {
                return dataTemplate;
            }

            // A null result, meaning the resource was not found, is not cached, so later calls
            // search again.
            dataTemplate = (element.TryFindResource(nameTemplate) as DataTemplate);
            if (dataTemplate != null)
            {
                cacheDataTemplates.Add(nameTemplate, dataTemplate);
            }
            return dataTemplate;
        }
    }
}
