// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.IComponentSearchOptionsManager.
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter;

namespace Melnotro.Edp.ComponentSearch.Interfaces
{
    public interface IComponentSearchOptionsManager
    {
        StaticSettings StaticSettings { get; }
        ConfigurableSettings LoadSettings();
        void SaveSettings(ConfigurableSettings settings);
        void SaveSearchSettings(string key, SearchResultSettings settings);
        void SaveComponentDetailsSettings(ComponentDetailsSettings settings);
        void SaveLibrariesSettings(LibrariesSettings settings);
        void SaveGenericComponentSettings(GenericComponentSettings settings);
        void SaveFavoriteFiltersSettings(string key, FavoriteFiltersSettings settings);
        void SaveCategoriesSettings(string key, CategoriesSettings settings);
        CategoriesSettings LoadCategoriesSettings(string key);
        FavoriteFiltersSettings LoadFavoriteFiltersSettings(string key);
        ComponentDetailsSettings LoadComponentDetailsSettings();
        SearchResultSettings LoadSearchSettings(string key);
        LibrariesSettings LoadLibrariesSettings();
        GenericComponentSettings LoadGenericComponentSettings();
        FiltersSettings LoadFiltersSettings(string key);
        void SaveFiltersSettings(string key, FiltersSettings settings);
        string GetColumnSelectionRegKey();
        string ComposeRegistryPathForKey(string keyFormat);
        bool IsSearchSettingExist(string key);
    }
}
