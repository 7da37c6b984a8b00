/*
 * Builds in code a template that shows a DecorationData item as a TextBlock bound to its
 * DisplayValue, and hands any other item to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Editors
{
    /// <summary>
    /// Shows a DecorationData item of a combo box by its display value.
    /// </summary>
    public class DecorationDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is DecorationData))
            {
                return base.SelectTemplate(item, container);
            }

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(DecorationData.DisplayValue)));
            // The Binding has no Source, so it reads DisplayValue from the DataContext, which is
            // the item.
            return new DataTemplate(typeof(DecorationData)) { VisualTree = text };
        }
    }
}
