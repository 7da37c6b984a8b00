// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.SearchSources.IServerSearchSource.
namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public interface IServerSearchSource : ISearchSource
    {
        bool IsOffline { get; }
    }
}
