// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed.IWhereUsedComponentData.
namespace Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed
{
    public interface IWhereUsedComponentData : IWhereUsedData
    {
        string LifeCycleStateHrid { get; }

        uint LifeCycleStateColor { get; }
    }
}
