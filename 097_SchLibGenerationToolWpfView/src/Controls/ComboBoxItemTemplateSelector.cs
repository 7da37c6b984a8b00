/*
 * Picks a data template for combo box content by walking up the visual tree: content hosted inside
 * a ComboBoxItem gets the drop-down template, and anything else gets the selected-item template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SchLibGenerationTool.WpfView.Controls
{
    class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedTemplate { get; set; }
        public DataTemplate DropDownTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            while (container != null)
            {
                // The walk starts at the container's parent, so a container that is itself a
                // ComboBoxItem is not matched. Reaching the root gives null, which ends the loop.
                container = VisualTreeHelper.GetParent(container);
                if (container is ComboBoxItem)
                    return DropDownTemplate;
            }
            return SelectedTemplate;
        }
    }
}
