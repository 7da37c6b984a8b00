// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.SearchSources.ILocalLibrarySearchSource.
namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public interface ILocalLibrarySearchSource : ISearchSource
    {
        string Path { get; }
    }
}
