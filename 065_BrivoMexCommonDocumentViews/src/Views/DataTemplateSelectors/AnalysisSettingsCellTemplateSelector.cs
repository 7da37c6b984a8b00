/*
 * Picks a grid cell template from the runtime type of the cell value: bool gives
 * BooleanValueTemplate and int gives ComboboxValueTemplate. Any other value, including null, gives
 * TextValueTemplate. Each call searches resources again, and a missing resource yields null.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class AnalysisSettingsCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var cellData = item as EditGridCellData;
            var frameworkElement = container as FrameworkElement;
            // Items that are not grid cell data, or containers that are not framework elements,
            // get the base template.
            if (cellData == null || frameworkElement == null)
            {
                return base.SelectTemplate(item, container);
            }

            if (cellData.Value is bool)
            {
                return frameworkElement.TryFindResource("BooleanValueTemplate") as DataTemplate;
            }

            if (cellData.Value is int)
            {
                return frameworkElement.TryFindResource("ComboboxValueTemplate") as DataTemplate;
            }

            return frameworkElement.TryFindResource("TextValueTemplate") as DataTemplate;
        }
    }
}
