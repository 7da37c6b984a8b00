/*
 * Common shape of a reuse item, local or server-side, whose model list holds its snippets.
 */
using System.Collections.Generic;

namespace Melnotro.DesignReuse.Contracts.Interfaces.Models
{
    public interface IReuseItem
    {
        string Name { get; }
        string Description { get; }
        string RevisionId { get; }
        double LastModifiedDate { get; }
        string CreatedByName { get; }
        List<ISnippet> ModelList { get; }
    }
}
