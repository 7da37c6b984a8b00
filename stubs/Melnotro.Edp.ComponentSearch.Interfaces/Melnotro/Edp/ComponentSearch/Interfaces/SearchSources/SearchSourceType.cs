// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.SearchSources.SearchSourceType.
namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public enum SearchSourceType
    {
        Server,
        IntegratedLibrary,
        LocalLibrary,
        Similar
    }
}
