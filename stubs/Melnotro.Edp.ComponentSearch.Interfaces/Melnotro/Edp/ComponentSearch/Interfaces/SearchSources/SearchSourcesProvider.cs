// Stand-in for the program's component search engine, which lists the servers and libraries the component search panel searches:
// it holds the sources added to it; the engine's server and library searches are not rebuilt.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public class SearchSourcesProvider : ISearchSourcesProvider
    {
        public static SearchSourcesProvider Instance { get; } = new SearchSourcesProvider();

        public List<ISearchSource> Sources { get; } = new List<ISearchSource>();

        public IReadOnlyList<ISearchSource> GetSources() => Sources.ToList();
    }
}
