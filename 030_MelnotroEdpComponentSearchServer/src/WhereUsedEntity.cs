/*
 * Result of a where-used query: the list of entries, one per parent item as the manager builds it,
 * and whether every parent item was accessible.
 */
using System.Collections.Generic;
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedEntity : IWhereUsedEntity
    {
        public List<IWhereUsedData> WhereUsedData { get; }
        public bool IsAllParentItemsAccessible { get; }

        public WhereUsedEntity(List<IWhereUsedData> data, bool allParentAccessible)
        {
            WhereUsedData = data;
            IsAllParentItemsAccessible = allParentAccessible;
        }
    }
}
