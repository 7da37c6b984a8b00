// Stand-in for the program's Melnotro.Edp.Search.Common.View.ViewModels.ISearchPanelViewModel: the panel that owns the filters.
namespace Melnotro.Edp.Search.Common.View.ViewModels
{
    public interface ISearchPanelViewModel
    {
    }
}
