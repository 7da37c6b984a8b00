/*
 * Gives ScrollViewer the same IsEnabled override as ExtendedItemsControl: default true, an empty
 * change handler, and a coerce callback that returns its input.
 */
using System.Windows;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Controls
{
    public class ExtendedScrollViewer 
        : 
        ScrollViewer
    {
        static ExtendedScrollViewer()
        {
            // set this type has default IsEnabled property
            IsEnabledProperty.OverrideMetadata(typeof(ExtendedScrollViewer), new UIPropertyMetadata(true, IsEnabledPropertyChanged, CoerceIsEnabled));
        }

        private static void IsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
        }


        /// <summary>
        /// Because this callback stands in for the inherited coercion, the value is kept as set
        /// even inside a disabled ancestor.
        /// </summary>
        private static object CoerceIsEnabled(DependencyObject source, object value)
        {
            return value;
        }
    }
}
