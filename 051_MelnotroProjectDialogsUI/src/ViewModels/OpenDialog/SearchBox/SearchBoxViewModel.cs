using System;
using System.IO;
using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.SearchBox
{
    /// <summary>
    /// The search text above a pane. Any text puts the pane in search mode, except the path of an
    /// existing local folder, which asks the dialog to navigate there instead.
    /// </summary>
    public class SearchBoxViewModel : NotifyPropertyChangedBase
    {
        private string searchText;

        public SearchBoxViewModel()
        {
            CancelSearchCommand = new SimpleCommand(() => SearchText = string.Empty);
        }

        public event EventHandler<string> Navigate;

        public string SearchText
        {
            get => searchText;
            set
            {
                if (IsLocalFolderPath(value))
                {
                    Navigate?.Invoke(this, value);
                    return;
                }
                Set(ref searchText, value);
                OnPropertyChanged(nameof(IsSearchMode));
            }
        }

        public bool IsSearchMode => !string.IsNullOrEmpty(SearchText);

        public ICommand CancelSearchCommand { get; }

        private static bool IsLocalFolderPath(string text)
        {
            try
            {
                return !string.IsNullOrEmpty(text) && Path.IsPathRooted(text) && Directory.Exists(text);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
