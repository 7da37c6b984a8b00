/*
 * Lists the files the project holds more than once, and shows the warning only while that list has
 * entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.VersionControl.Wpf.ViewModels
{
    /// <summary>
    /// Files that the project holds more than once.
    /// </summary>
    public class DuplicatedProjectFilesWarningViewModel : WarningViewModel
    {
        public DuplicatedProjectFilesWarningViewModel(IEnumerable<string> duplicatedProjectFiles)
        {
            Initialize(duplicatedProjectFiles);
        }

        public IReadOnlyList<string> Files { get; private set; } = new string[0];

        public void Initialize(IEnumerable<string> duplicatedProjectFiles)
        {
            // A null input becomes an empty list, which hides the warning; the input is copied
            // into a new list.
            Files = duplicatedProjectFiles?.ToList() ?? new List<string>();
            OnPropertyChanged(nameof(Files));
            IsVisible = Files.Any();
        }
    }
}
