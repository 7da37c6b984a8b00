/*
 * Lookless WPF control whose default style key is its own type, so a theme style keyed by
 * PartChoiceMapping supplies its template.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.LibraryMigrator.View.Controls
{
    public class PartChoiceMapping : UserControl
    {
        static PartChoiceMapping()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PartChoiceMapping), new FrameworkPropertyMetadata(typeof(PartChoiceMapping)));
        }
    }
}
