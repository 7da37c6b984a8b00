/*
 * Wraps another search source so that a similar search runs against it but leaves out the
 * component the search started from. Identity and metadata come from the wrapped source, and it
 * offers no categories of its own. Searches pass straight through, and the origin is then filtered
 * out by its revision GUID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.ComponentSearch.Interfaces.Models;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.FindSimilarComponents
{
    /// <summary>
    /// The virtual source of a similar search: the original source without the original component.
    /// </summary>
    public class SimilarComponentsSearchSource : ISearchSource
    {
        private readonly ISearchSource originalSource;
        private readonly IComponent origin;

        public SimilarComponentsSearchSource(ISearchSource originalSource, IComponent origin)
        {
            this.originalSource = originalSource;
            this.origin = origin;
        }

        /// <summary>
        /// The prefix keeps this source's id distinct from the wrapped source's id; for source G
        /// the id is Similar:G.
        /// </summary>
        public string Guid => "Similar:" + originalSource.Guid;
        public string UniqueId => Guid;
        public string Name => "Similar Components";
        public SearchSourceType Type => SearchSourceType.Similar;
        public bool IsManaged => originalSource.IsManaged;
        public IEnumerable<string> DefaultFields => originalSource.DefaultFields;
        public IEnumerable<string> Categories => Enumerable.Empty<string>();

        public async Task<IReadOnlyList<IComponent>> SearchAsync(string categoryId, string keyword, IReadOnlyCollection<string> revisionGuids)
        {
            var found = await originalSource.SearchAsync(categoryId, keyword, revisionGuids).ConfigureAwait(true);
            // Every result with the origin's revision GUID is dropped, so other revisions of the
            // same item stay in the list.
            return found.Where(c => c.RevisionGuid != origin.RevisionGuid).ToList();
        }
    }
}
