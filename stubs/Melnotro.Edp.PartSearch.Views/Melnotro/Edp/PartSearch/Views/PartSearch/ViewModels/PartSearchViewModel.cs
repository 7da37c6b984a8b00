// Stand-in for the part search views' PartSearchViewModel: searches the part service with the keyword filter.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels.FoundPartsGrid;
using Melnotro.Edp.SupplyChain.Contracts;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search;

namespace Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels
{
    public class PartSearchViewModel
    {
        public PartSearchViewModel()
        {
            SearchCommand = new AsyncCommand<object>(async _ =>
            {
                var result = await PartManager.SearchAsync(new FacetedSearchRequest { SearchData = Filters.SearchKeywordText, Size = 100 }).ConfigureAwait(false);
                FoundParts = result.ManufacturerParts.Select(p => new FoundPartViewModel(p)).ToList();
            });
        }

        /// <summary>The part service the searches go to; the plug-in sets it when it starts.</summary>
        public static IPartManager PartManager { get; set; } = new PartCatalogue();

        public PartSearchFilters Filters { get; } = new PartSearchFilters();
        public ICommand SearchCommand { get; }
        public List<FoundPartViewModel> FoundParts { get; private set; } = new List<FoundPartViewModel>();
        public List<FoundPartViewModel> SelectedParts { get; } = new List<FoundPartViewModel>();
    }
}
