// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.SearchSources.ISearchSource: where components are searched.
using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.Edp.ComponentSearch.Interfaces.Models;

namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public interface ISearchSource
    {
        string Guid { get; }
        string UniqueId { get; }
        string Name { get; }
        SearchSourceType Type { get; }
        bool IsManaged { get; }
        IEnumerable<string> DefaultFields { get; }
        IEnumerable<string> Categories { get; }

        /// <summary>The components of a category whose text matches the keyword, or the given revisions when any are named.</summary>
        Task<IReadOnlyList<IComponent>> SearchAsync(string categoryId, string keyword, IReadOnlyCollection<string> revisionGuids);
    }
}
