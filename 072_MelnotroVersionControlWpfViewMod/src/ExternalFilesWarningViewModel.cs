using System.Collections.Generic;
using System.Linq;
using Melnotro.VersionControl.Contracts.Interfaces.Models;

namespace Melnotro.VersionControl.Wpf.ViewModels
{
    /// <summary>
    /// Project files that lie outside the project folder, and so outside the repository.
    /// </summary>
    public class ExternalFilesWarningViewModel : WarningViewModel
    {
        public ExternalFilesWarningViewModel(IExternalFiles externalFiles)
        {
            Initialize(externalFiles);
        }

        public IReadOnlyList<string> Files { get; private set; } = new string[0];

        public void Initialize(IExternalFiles externalFiles)
        {
            Files = externalFiles?.Files?.ToList() ?? new List<string>();
            OnPropertyChanged(nameof(Files));
            IsVisible = Files.Any();
        }
    }
}
