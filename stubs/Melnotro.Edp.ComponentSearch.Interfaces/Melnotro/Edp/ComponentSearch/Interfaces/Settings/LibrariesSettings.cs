// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.LibrariesSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class LibrariesSettings
    {
        public static LibrariesSettings Default => new LibrariesSettings();

        public bool ShowPcbLibsAndModels { get; set; }
    }
}
