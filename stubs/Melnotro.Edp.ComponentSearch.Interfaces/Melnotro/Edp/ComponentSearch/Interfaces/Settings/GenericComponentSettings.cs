// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.GenericComponentSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class GenericComponentSettings
    {
        public static GenericComponentSettings Default => new GenericComponentSettings();

        public bool IsTilesViewMode { get; set; }
    }
}
