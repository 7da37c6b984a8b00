/*
 * Gives the missing-models group header its own cached template, but only when model auto-assign
 * is enabled. Every other group name gets the default group template, and non-string items get the
 * base result.
 */
using System.Windows;

using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Verification;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class ComponentCheckGroupTemplateSelector : BaseDataTemplateSelector
    {
        /// <summary>
        /// Computed once per selector instance, so it is then compared with each group name by
        /// string equality.
        /// </summary>
        private readonly string missingModelsGroupName = EnumHelper.GetDisplayValue(ComponentCheckType.MissingModels);

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            var groupName = item as string;
            if (frameworkElement != null && groupName != null)
            {
                // For example, the missing-models group name with auto-assign disabled still gets
                // ComponentCheckGroupTypeDefault.
                var nameTemplate = groupName == missingModelsGroupName && Utils.ModelAutoAssignEnabledOption
                    ? "ComponentCheckGroupTypeMissingModels"
                    : "ComponentCheckGroupTypeDefault";
                return TryGetDataTemplate(nameTemplate, frameworkElement);
            }

            return base.SelectTemplate(item, container);
        }
    }
}
