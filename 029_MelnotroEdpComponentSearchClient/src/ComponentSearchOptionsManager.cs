/*
 * Stores and restores the component search UI's settings through the inherited Load and Save
 * calls, each addressed by a section name and a key. The main ConfigurableSettings object is
 * cached in currentValue: LoadSettings fills the cache and SaveSettings replaces it, so both must
 * go through this class to stay in step. Each other kind of setting has its own section, keyed
 * either by the caller or by a fixed constant, and each Load passes its own default value. Two
 * helpers build registry paths by putting the client's version root into a format string.
 */
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings.Filter;
using Melnotro.Edp.Search.Common.X2.Analytics;
using Melnotro.Edp.Search.Common.X2.Options;

namespace Melnotro.Edp.ComponentSearch.ClientWrapper.Utils
{
	internal class ComponentSearchOptionsManager : BaseOptionsManager, IComponentSearchOptionsManager
	{
		private const string Section = "Settings";
		/// <summary>
		/// Used as the key in three sections (Settings, Libraries, GenericComponents); only the
		/// section keeps these entries apart, so changing this value moves all three.
		/// </summary>
		private const string Key = "Serialized";
	    private const string SearchResultSection = "SearchResult";
        private const string FilterResultSection = "FilterResult";
        private const string FavoriteFilterResultSection = "FavoriteFilterResult";
	    private const string ComponentDetailsSection = "ComponentDetails";
        private const string CategoriesSection = "CategoriesSection";
        private const string LibrariesSection = "LibrariesSection";

	    private const string ComponentDetailsSectionKey = "ComponentDetailsCommonSettings";
        private const string GenericComponentsSection = "GenericComponentsSection";

        private readonly ConfigurableSettings defaultSettings;
	    /// <summary>
	    /// Null until the first LoadSettings; after that it is the instance handed to callers until
	    /// SaveSettings replaces it.
	    /// </summary>
	    private ConfigurableSettings currentValue;

		public StaticSettings StaticSettings { get; private set; }

		public ComponentSearchOptionsManager(StaticSettings staticSettings, ConfigurableSettings defaultSettings)
			: base(staticSettings.SettingsServerName)
		{
			StaticSettings = staticSettings;
			this.defaultSettings = defaultSettings;
		}

		public ConfigurableSettings LoadSettings()
		{
			// A read happens only while the cache is null, so later calls return the same
			// instance; if Load yields null, every call reads again.
			return currentValue ?? (currentValue = Load(Section, Key, defaultSettings));
		}

		public void SaveSettings(ConfigurableSettings settings)
		{
			// The cache is set before saving, so the next LoadSettings returns this object without
			// reading; saving null clears the cache and forces a read.
			Save(Section, Key, currentValue = settings);
		}

        public void SaveSearchSettings(string key, SearchResultSettings settings)
        {
            Save(SearchResultSection, key, settings);
        }

        public void SaveComponentDetailsSettings(ComponentDetailsSettings settings)
        {
            Save(ComponentDetailsSection, ComponentDetailsSectionKey, settings);
        }

        public void SaveLibrariesSettings(LibrariesSettings settings)
        {
            Save(LibrariesSection, Key, settings);
        }

        public void SaveGenericComponentSettings(GenericComponentSettings settings)
        {
            // The view mode is reported on every save, whether or not it changed.
            GenericComponentsMonitor.TrackUiMode(settings.IsTilesViewMode);
            Save(GenericComponentsSection, Key, settings);
        }

        public void SaveFavoriteFiltersSettings(string key, FavoriteFiltersSettings settings)
        {
            Save(FavoriteFilterResultSection, key, settings);
        }

        public void SaveCategoriesSettings(string key, CategoriesSettings settings)
        {
            Save(CategoriesSection, key, settings);
        }

        public CategoriesSettings LoadCategoriesSettings(string key)
        {
            return Load(CategoriesSection, key, defaultValue: (CategoriesSettings)null);
        }

        public FavoriteFiltersSettings LoadFavoriteFiltersSettings(string key)
        {
            return Load(FavoriteFilterResultSection, key, defaultValue: (FavoriteFiltersSettings)null);
        }

	    public ComponentDetailsSettings LoadComponentDetailsSettings()
	    {
	        return Load(ComponentDetailsSection, ComponentDetailsSectionKey, defaultValue: (ComponentDetailsSettings) null);
	    }

        public SearchResultSettings LoadSearchSettings(string key)
        {
            return Load(SearchResultSection, key, defaultValue: (SearchResultSettings)null);
        }

        public LibrariesSettings LoadLibrariesSettings()
        {
            return Load(LibrariesSection, Key, LibrariesSettings.Default);
        }

        public GenericComponentSettings LoadGenericComponentSettings()
        {
            return Load(GenericComponentsSection, Key, GenericComponentSettings.Default);
        }

        public FiltersSettings LoadFiltersSettings(string key)
        {
            // A missing entry becomes an empty FilterSettingsData, so this method never returns
            // null, unlike the other keyed loads that default to null.
            var settings = Load<FilterSettingsData>(FilterResultSection, key) ?? new FilterSettingsData();
            var result = new FiltersSettings();
            result.LoadData(settings);

            return result;
        }

        public void SaveFiltersSettings(string key, FiltersSettings settings)
        {
            // The data from GetData is stored instead of the FiltersSettings object, matching the
            // FilterSettingsData type that LoadFiltersSettings reads back.
            var data = settings.GetData();
            Save(FilterResultSection, key, data);
        }

        public string GetColumnSelectionRegKey()
        {
            var versionRoot = DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();
            // Without a version root the result is an empty string, not a path, so callers must
            // check for it; with the format "{0}\Columns" and the root "R", the result is
            // "R\Columns".
            if (string.IsNullOrEmpty(versionRoot))
                return string.Empty;

            return string.Format(StaticSettings.ColumnSelectionRegKeyPathFormat, versionRoot);
        }

        /// <summary>
        /// Works like GetColumnSelectionRegKey, but the caller supplies the format, and its {0}
        /// receives the version root.
        /// </summary>
        public string ComposeRegistryPathForKey(string keyFormat)
        {
            var versionRoot = DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();
            if (string.IsNullOrEmpty(versionRoot))
                return string.Empty;

            return string.Format(keyFormat, versionRoot);
        }

        public bool IsSearchSettingExist(string key)
        {
            return IsSettingExist(SearchResultSection, key);
        }
    }
}
