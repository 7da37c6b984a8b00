/*
 * An ItemsControl whose IsEnabled metadata is overridden for this type: the default stays true,
 * the change callback does nothing, and coercion passes the value through.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Controls
{
    public class ExtendedItemsControl 
        : 
        ItemsControl
    {
        static ExtendedItemsControl()
        {
            // set this type has default IsEnabled property
            IsEnabledProperty.OverrideMetadata(typeof(ExtendedItemsControl), new UIPropertyMetadata(true, IsEnabledPropertyChanged, CoerceIsEnabled));
        }

        private static void IsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
        }


        /// <summary>
        /// This callback replaces the base coercion, so a disabled parent no longer forces this
        /// control's IsEnabled to false.
        /// </summary>
        private static object CoerceIsEnabled(DependencyObject source, object value)
        {
            return value;
        }
    }
}
