using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace Melnotro.VariantManager.UI.ContentTemplateSelector {
    public class BaseDataTemplateSelector : DataTemplateSelector {
        #region Fields 

        /// <summary>
        /// Static and keyed by name only, so every selector instance and subclass shares one lookup
        /// result per name, whichever element first asked for it.
        /// </summary>
        private static readonly Dictionary<string, DataTemplate> cacheDataTemplates = new Dictionary<string, DataTemplate>();

        #endregion

        #region Methods 

        /// <summary>
        /// Tries to get the data template.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="nameTemplate">Name of the template.</param>
        /// <returns>A data template or null if the data template can not be found.</returns>
        protected DataTemplate TryGetDataTemplate(FrameworkElement element, string nameTemplate) {
            // A null name throws ArgumentNullException here.
            if (cacheDataTemplates.TryGetValue(nameTemplate, out DataTemplate resDataTemplate)) {
                return resDataTemplate;
            }

            DataTemplate result = element?.TryFindResource(nameTemplate) as DataTemplate;
            // Null is not cached, so a template not found on one lookup is looked up again on
            // later calls.
            if (result != null) {
                cacheDataTemplates.Add(nameTemplate, result);
            }

            return result;
        }

        #endregion
    }
}
