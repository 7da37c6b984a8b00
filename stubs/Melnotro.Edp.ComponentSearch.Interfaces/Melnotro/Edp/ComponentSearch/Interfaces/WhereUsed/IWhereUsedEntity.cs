// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed.IWhereUsedEntity.
using System.Collections.Generic;

namespace Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed
{
    public interface IWhereUsedEntity
    {
        List<IWhereUsedData> WhereUsedData { get; }

        bool IsAllParentItemsAccessible { get; }
    }
}
