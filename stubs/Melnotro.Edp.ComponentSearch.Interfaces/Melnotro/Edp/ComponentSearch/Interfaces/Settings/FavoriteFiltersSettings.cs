// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.FavoriteFiltersSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class FavoriteFiltersSettings
    {
    }
}
