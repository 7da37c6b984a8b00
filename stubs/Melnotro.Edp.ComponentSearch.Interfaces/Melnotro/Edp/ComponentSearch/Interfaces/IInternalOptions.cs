// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.IInternalOptions.
namespace Melnotro.Edp.ComponentSearch.Interfaces
{
    public interface IInternalOptions
    {
        bool IsLegacyLibrarySupported { get; }
        bool IsLegacyAfsFiltersSupported { get; }
        bool IsOnlyManagedSources { get; set; }
        bool IsBackgroundCachingEnabled { get; }
        int BackgroundCachingThreads { get; }
        bool IsPerformanceMetricsEnabled { get; }
        bool IsUnmanagedComponentsInGridFilteringEnabled { get; }
        bool IsAutoSearchEnabled { get; }
        bool IsGenericComponentsLogicEnabled { get; }
        bool IsComponentsAdoptionLogicEnabled { get; }
    }
}
