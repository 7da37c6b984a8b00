/*
 * Lookless WPF control whose default style key is its own type, so a theme style keyed by
 * ParameterMapping supplies its template.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.LibraryMigrator.View.Controls
{
    public class ParameterMapping : UserControl
    {
        static ParameterMapping()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ParameterMapping), new FrameworkPropertyMetadata(typeof(ParameterMapping)));
        }
    }
}
