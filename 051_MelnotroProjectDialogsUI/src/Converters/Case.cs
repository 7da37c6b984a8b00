/*
 * Holds one entry of a SwitchConverter table: when the converted value equals Selector, the
 * converter returns Value.
 */
using System.Windows;

namespace Melnotro.ProjectDialogs.UI.Converters
{
    public class Case : DependencyObject
    {
        /// <summary>
        /// Value is a dependency property, so XAML can bind it or point it at a resource. Selector
        /// is a plain property and can only hold a literal.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(Case),
                                                                                              new PropertyMetadata(null));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public object Selector { get; set; }
    }
}
