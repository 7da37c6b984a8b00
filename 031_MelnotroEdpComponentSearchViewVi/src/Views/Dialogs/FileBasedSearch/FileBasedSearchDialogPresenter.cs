/*
 * Lets the user pick a folder, then searches it for library files through LocalLibraryManager.
 * Events report the start of the search and each library found, and the search sources list is
 * then refreshed to pick up new sources.
 */
using System;
using Melnotro.Edp.ComponentSearch.View.Services;
using Melnotro.Edp.ComponentSearch.View.ViewModels;

namespace Melnotro.Edp.ComponentSearch.Views.Dialogs.FileBasedSearch
{
    public class LibraryChangedEventArgs : EventArgs
    {
        public LibraryChangedEventArgs(string library)
        {
            Library = library;
        }

        public string Library { get; }
    }

    /// <summary>
    /// Asks for a folder and goes through the library files in it, telling which one is read.
    /// True when libraries were found; the sources are then updated.
    /// </summary>
    public class FileBasedSearchDialogPresenter
    {
        private readonly SearchSourcesViewModel searchSourcesViewModel;
        private readonly LocalLibraryManager localLibraryManager;

        public FileBasedSearchDialogPresenter(SearchSourcesViewModel searchSourcesViewModel, LocalLibraryManager localLibraryManager)
        {
            this.searchSourcesViewModel = searchSourcesViewModel;
            this.localLibraryManager = localLibraryManager;
        }

        public event EventHandler OnStartSearching;
        public event EventHandler<LibraryChangedEventArgs> OnLibraryChanged;

        public bool Show()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Cancelling the dialog returns false, and the && keeps Search from running at
                // all.
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && Search(dialog.SelectedPath);
            }
        }

        public bool Search(string folder)
        {
            OnStartSearching?.Invoke(this, EventArgs.Empty);
            var libraries = localLibraryManager.FindLibraries(folder, true);
            foreach (var library in libraries)
            {
                // Raised once for each found library, in the order returned, before the sources
                // are updated.
                OnLibraryChanged?.Invoke(this, new LibraryChangedEventArgs(library));
            }

            // Runs even when nothing was found; UpdateSources adds only sources it has not seen
            // before.
            searchSourcesViewModel.UpdateSources();
            // True when at least one library was found.
            return libraries.Count > 0;
        }
    }
}
