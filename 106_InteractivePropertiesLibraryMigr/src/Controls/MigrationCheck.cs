/*
 * Lookless WPF control whose default style key is its own type, so a theme style keyed by
 * MigrationCheck supplies its look.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.LibraryMigrator.View.Controls
{
    public class MigrationCheck : UserControl
    {
        static MigrationCheck()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MigrationCheck), new FrameworkPropertyMetadata(typeof(MigrationCheck)));
        }
    }
}
