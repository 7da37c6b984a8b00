// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.SearchResultSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class SearchResultSettings
    {
    }
}
