// Stand-in for the part search views' filters of a part search.
namespace Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels
{
    public class PartSearchFilters
    {
        public string SearchKeywordText { get; set; }
    }
}
