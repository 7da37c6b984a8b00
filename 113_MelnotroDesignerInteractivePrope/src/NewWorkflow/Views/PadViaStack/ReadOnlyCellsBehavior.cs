/*
 * Attached properties that dim a Border background or TextBlock foreground while IsReadOnly is
 * true. Before dimming, the callback saves the element's own brush in the NormalBrush attached
 * property. When IsReadOnly goes back to false, it puts that brush back and clears the saved one.
 * Any other element type is left unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Melnotro.Controls.Wpf.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PadViaStack
{
    internal class ReadOnlyCellsBehavior
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.RegisterAttached("IsReadOnly", typeof(bool), typeof(ReadOnlyCellsBehavior),
                new PropertyMetadata(false, IsReadOnlyChangedCallback));

        /// <summary>
        /// Stores the brush that was in use before read-only styling. Its accessors are private, so
        /// only the change callback writes it.
        /// </summary>
        public static readonly DependencyProperty NormalBrushProperty =
            DependencyProperty.RegisterAttached("NormalBrush", typeof(Brush), typeof(ReadOnlyCellsBehavior),
                new PropertyMetadata(null));


        public static bool GetIsReadOnly(DependencyObject dependencyObject)
        {
            return (bool) dependencyObject.GetValue(IsReadOnlyProperty);
        }

        public static void SetIsReadOnly(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsReadOnlyProperty, value);
        }

        private static Brush GetNormalBrush(DependencyObject dependencyObject)
        {
            return (Brush) dependencyObject.GetValue(NormalBrushProperty);
        }

        private static void SetNormalBrush(DependencyObject dependencyObject, Brush value)
        {
            dependencyObject.SetValue(NormalBrushProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the value actually changes. Setting true twice therefore cannot
        /// overwrite the saved brush with the read-only brush. The default of false also never
        /// triggers a restore before anything has been saved.
        /// </summary>
        private static void IsReadOnlyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (bool) e.NewValue;

            if (d is Border border)
            {
                if (newValue)
                {
                    SetNormalBrush(border, border.Background);
                    border.Background = ResourceHelper.GetSolidBrushByKey("FieldBackgroundBrush");
                }
                else
                {
                    border.Background = GetNormalBrush(border);
                    // The saved brush is cleared after it is restored, so a later read-only pass
                    // saves the brush current at that time.
                    SetNormalBrush(border, null);
                }
            }

            if (d is TextBlock textBlock)
            {
                if (newValue)
                {
                    SetNormalBrush(textBlock, textBlock.Foreground);
                    textBlock.Foreground = ResourceHelper.GetSolidBrushByKey("TextDisabledBrush");
                }
                else
                {
                    textBlock.Foreground = GetNormalBrush(textBlock);
                    SetNormalBrush(textBlock, null);
                }
            }
        }
    }
}
