// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter.FiltersSettings: holds the data it is loaded from.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter
{
    public class FiltersSettings
    {
        private FilterSettingsData data = new FilterSettingsData();

        public void LoadData(FilterSettingsData settingsData) => data = settingsData;

        public FilterSettingsData GetData() => data;
    }
}
