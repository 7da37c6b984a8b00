/*
 * Binds the search box to the keyword filter of whichever category context is current, falling
 * back to a private filter while there is none. The search command applies that context's filters,
 * or finishes at once with no context. Setting the text runs the command immediately when
 * automatic search is on. SetCategoryContext must be called on every context switch so the view
 * rereads the filter and the text.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.Search.Common.View.Services;
using Melnotro.Edp.Search.Common.View.ViewModels.Filters;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The search box. It edits the keyword of the current context; the search starts from the
    /// search command, or at each change when automatic search is on.
    /// </summary>
    public class SearchBoxViewModel : NotifyPropertyChangedBase
    {
        private readonly IInternalOptions internalOptions;
        /// <summary>
        /// Stands in while no context is set, so the box always has a filter to edit.
        /// </summary>
        private readonly KeywordFilterViewModel noContextFilter = new KeywordFilterViewModel();
        private CategoryContextViewModel categoryContext;

        public SearchBoxViewModel(IEventManager eventManager, IInternalOptions internalOptions)
        {
            this.internalOptions = internalOptions;
            SearchCommand = new AsyncCommand(() => categoryContext?.SearchContextViewModel.ApplyFiltersAsync() ?? System.Threading.Tasks.Task.FromResult(0));
        }

        public ICommand SearchCommand { get; }

        public KeywordFilterViewModel SearchKeywordFilter => categoryContext?.SearchContextViewModel.SearchKeywordFilter ?? noContextFilter;

        public string SearchText
        {
            get => SearchKeywordFilter.Text;
            set
            {
                // Null counts as empty here, so clearing an already empty box neither notifies nor
                // searches.
                if (SearchKeywordFilter.Text == (value ?? string.Empty))
                {
                    return;
                }

                SearchKeywordFilter.Text = value;
                OnPropertyChanged(nameof(SearchText));
                if (internalOptions.IsAutoSearchEnabled)
                {
                    SearchCommand.Execute(null);
                }
            }
        }

        public void SetCategoryContext(CategoryContextViewModel context)
        {
            categoryContext = context;
            OnPropertyChanged(nameof(SearchKeywordFilter));
            OnPropertyChanged(nameof(SearchText));
        }
    }
}
