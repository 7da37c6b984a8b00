/*
 * Exposes feature switches and one thread count from the client's internal options store, each
 * read at most once per instance. Every private Get method checks whether its option exists and
 * returns a fixed default when it does not. The constructor wraps each Get method in a Lazy, so
 * the store is touched only when a property is first read. After that the value stays fixed for
 * the life of the instance, and later changes to the option are not seen. IsOnlyManagedSources is
 * the exception: it is a plain settable property with no option behind it.
 */
using System;
using Melnotro.Edp.ComponentSearch.Interfaces;

namespace Melnotro.Edp.ComponentSearch.ClientWrapper.Utils
{
    internal sealed class InternalOptions : IInternalOptions
    {
        private const string UnmanagedLibrariesOptionName = "Legacy.UnManagedLibraries";
        private const string LegacyAfsFiltersOptionName = "ComponentSearch.LegacyAFS.Filters";
        private const string BackgroundCachingEnabledOptionName = "ComponentSearch.BackgroundCaching";
        private const string BackgroundCachingThreadsOptionName = "ComponentSearch.BackgroundCaching.Threads";
        private const string PerformanceMetricsOptionName = "ComponentPartSearch.PerformanceMetrics";
        private const string IngridFilteringOptionName = "ComponentSearch.InGridFiltering";
        private const string AutoSearchOptionName = "ComponentSearch.AutoSearch";
        private const string GenericComponentsLogicEnabledOptionName = "ComponentSearch.GenericComponents";
        private const string AdoptionLogicEnabledOptionName = "ComponentSearch.ComponentsAdoptionEnabled";

        /// <summary>
        /// There is one Lazy per option. In the default Lazy mode the factory runs once even when
        /// several threads read at the same time, and any exception it throws is cached and
        /// rethrown on every later read.
        /// </summary>
        private readonly Lazy<bool> isLegacyLibrarySupported;
        private readonly Lazy<bool> isLegacyAfsFiltersSupported;
        private readonly Lazy<bool> isBackgroundCachingEnabled;
        private readonly Lazy<int> backgroundCachingThreads;
        private readonly Lazy<bool> isPerformanceMetricsEnabled;
        private readonly Lazy<bool> isUnmanagedComponentsInGridFilteringEnabled;
        private readonly Lazy<bool> isAutoSearchEnabled;
        private readonly Lazy<bool> isGenericComponentsLogicEnabled;
        private readonly Lazy<bool> isComponentsAdoptionLogicEnabled;

        /// <summary>
        /// The options object is fetched from the global client on each access rather than stored,
        /// so the Get methods use whatever object the client returns at that moment.
        /// </summary>
        private static RT_ClientServerInterface.IInternalOptions Manager
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return DXP.GlobalVars.Client.GetInternalOptions(); }
        }

        /// <summary>
        /// A missing option means supported (true), so only an existing option set to false turns
        /// legacy libraries off. Missing options also default to true for background caching, auto
        /// search, generic components and adoption, and to false for legacy AFS filters,
        /// performance metrics and in-grid filtering.
        /// </summary>
        private static bool GetIsLegacyLibrarySupported()
        {
            if (!Manager.OptionExists(UnmanagedLibrariesOptionName))
                return true;

            return Manager.ReadBoolean(UnmanagedLibrariesOptionName);
        }

        private static bool GetLegacyAfsFiltersSupported()
        {
            if (!Manager.OptionExists(LegacyAfsFiltersOptionName))
                return false;

            return Manager.ReadBoolean(LegacyAfsFiltersOptionName);
        }

        private static bool GetBackgroundCachingEnabled()
        {
            if (!Manager.OptionExists(BackgroundCachingEnabledOptionName))
                return true;

            return Manager.ReadBoolean(BackgroundCachingEnabledOptionName);
        }

        /// <summary>
        /// When the option is absent this returns 4 threads; an existing value is returned as read,
        /// with no range applied here.
        /// </summary>
        private static int GetBackgroundCachingThreads()
        {
            if (!Manager.OptionExists(BackgroundCachingThreadsOptionName))
                return 4;

            return Manager.ReadInteger(BackgroundCachingThreadsOptionName);
        }

        private static bool GetPerformanceMetricsEnabled()
        {
            if (!Manager.OptionExists(PerformanceMetricsOptionName))
                return false;

            return Manager.ReadBoolean(PerformanceMetricsOptionName);
        }

        private static bool GetIsUnmanagedComponentsInGridFilteringEnabled()
        {
            if (!Manager.OptionExists(IngridFilteringOptionName))
                return false;

            return Manager.ReadBoolean(IngridFilteringOptionName);
        }

        private static bool GetIsAutoSearchEnabled()
        {
            if (!Manager.OptionExists(AutoSearchOptionName))
                return true;

            return Manager.ReadBoolean(AutoSearchOptionName);
        }

        private static bool GetIsGenericComponentsLogicEnabled()
        {
            if (!Manager.OptionExists(GenericComponentsLogicEnabledOptionName))
                return true;

            return Manager.ReadBoolean(GenericComponentsLogicEnabledOptionName);
        }

        private static bool GetIsAdoptionLogicEnabled()
        {
            if (!Manager.OptionExists(AdoptionLogicEnabledOptionName))
                return true;

            return Manager.ReadBoolean(AdoptionLogicEnabledOptionName);
        }

        /// <summary>
        /// The constructor only creates the Lazy wrappers and reads no option, so the client's
        /// options need not be reachable when the object is built.
        /// </summary>
        public InternalOptions()
        {
            isLegacyLibrarySupported = new Lazy<bool>(GetIsLegacyLibrarySupported);
            isLegacyAfsFiltersSupported = new Lazy<bool>(GetLegacyAfsFiltersSupported);
            isBackgroundCachingEnabled = new Lazy<bool>(GetBackgroundCachingEnabled);
            backgroundCachingThreads = new Lazy<int>(GetBackgroundCachingThreads);
            isPerformanceMetricsEnabled = new Lazy<bool>(GetPerformanceMetricsEnabled);
            isUnmanagedComponentsInGridFilteringEnabled = new Lazy<bool>(GetIsUnmanagedComponentsInGridFilteringEnabled);
            isAutoSearchEnabled = new Lazy<bool>(GetIsAutoSearchEnabled);
            isGenericComponentsLogicEnabled = new Lazy<bool>(GetIsGenericComponentsLogicEnabled);
            isComponentsAdoptionLogicEnabled = new Lazy<bool>(GetIsAdoptionLogicEnabled);
        }

        public bool IsLegacyLibrarySupported
        {
            get { return isLegacyLibrarySupported.Value; }
        }

        public bool IsLegacyAfsFiltersSupported
        {
            get { return isLegacyAfsFiltersSupported.Value; }
        }

        /// <summary>
        /// Not backed by any option and not lazy: it starts false and holds whatever callers set.
        /// </summary>
        public bool IsOnlyManagedSources
        {
            get;
            set;
        }

        public bool IsBackgroundCachingEnabled
        {
            get { return isBackgroundCachingEnabled.Value; }
        }

        /// <summary>
        /// The first read of this property triggers the lookup in GetBackgroundCachingThreads.
        /// </summary>
        public int BackgroundCachingThreads
        {
            get { return backgroundCachingThreads.Value; }
        }

        public bool IsPerformanceMetricsEnabled
        {
            get { return isPerformanceMetricsEnabled.Value; }
        }

        public bool IsUnmanagedComponentsInGridFilteringEnabled
        {
            get { return isUnmanagedComponentsInGridFilteringEnabled.Value; }
        }

        public bool IsAutoSearchEnabled
        {
            get { return isAutoSearchEnabled.Value; }
        }

        public bool IsGenericComponentsLogicEnabled
        {
            get { return isGenericComponentsLogicEnabled.Value; }
        }

        public bool IsComponentsAdoptionLogicEnabled
        {
            get { return isComponentsAdoptionLogicEnabled.Value; }
        }
    }
}
