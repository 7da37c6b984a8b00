// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed.IWhereUsedManager.
using System.Threading.Tasks;

namespace Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed
{
    public interface IWhereUsedManager
    {
        Task<IWhereUsedEntity> GetWhereUsedAsync(string itemGuid);
    }
}
