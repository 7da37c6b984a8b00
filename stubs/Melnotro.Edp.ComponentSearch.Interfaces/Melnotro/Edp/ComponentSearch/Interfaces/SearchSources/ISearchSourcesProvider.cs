// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.SearchSources.ISearchSourcesProvider: the libraries and servers to search.
using System.Collections.Generic;

namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public interface ISearchSourcesProvider
    {
        IReadOnlyList<ISearchSource> GetSources();
    }
}
