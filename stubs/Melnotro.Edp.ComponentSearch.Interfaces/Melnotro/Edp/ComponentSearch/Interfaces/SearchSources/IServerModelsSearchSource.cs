// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.SearchSources.IServerModelsSearchSource.
namespace Melnotro.Edp.ComponentSearch.Interfaces.SearchSources
{
    public interface IServerModelsSearchSource : IServerSearchSource
    {
    }
}
