using System;
using System.Windows.Controls;
using System.Windows.Media;
using LibraryMigrator.Server.ViewModels.Interfaces.Views;

namespace LibraryMigrator.Server.Views
{
    /// <summary>
    /// The migrator document's view; the edit form takes its background colour.
    /// </summary>
    public class AdvancedMigrationView : UserControl, IAdvancedMigrationView
    {
        public AdvancedMigrationView()
        {
            Background = new SolidColorBrush(Colors.White);
            Loaded += (s, e) => ViewLoaded?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ViewLoaded;
    }
}
