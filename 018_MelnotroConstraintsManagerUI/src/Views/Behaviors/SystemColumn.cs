/*
 * Defines an attached IsSystemColumn flag, false by default, that marks grid columns.
 * LayerGridColumnMenuBehavior reads it and adds no custom items to the menus of marked columns.
 */
using System.Windows;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class SystemColumn
    {
        public static readonly DependencyProperty IsSystemColumnProperty = DependencyProperty.RegisterAttached(
                                                    "IsSystemColumn", typeof (bool), typeof (SystemColumn),
                                                    new PropertyMetadata(false));

        public static void SetIsSystemColumn(DependencyObject element, bool value)
        {
            element.SetValue(IsSystemColumnProperty, value);
        }

        /// <summary>
        /// A null element reports true, so a menu that has no column is treated like a system
        /// column.
        /// </summary>
        public static bool GetIsSystemColumn(DependencyObject element)
        {
            if (element == null)
                return true;
            return (bool) element.GetValue(IsSystemColumnProperty);
        }
    }
}
