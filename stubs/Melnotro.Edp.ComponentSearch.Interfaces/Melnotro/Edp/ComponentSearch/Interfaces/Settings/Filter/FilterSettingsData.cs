// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter.FilterSettingsData: filter settings as stored.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter
{
    public class FilterSettingsData
    {
    }
}
