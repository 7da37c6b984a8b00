/*
 * Lists the printout's pages as page view models built from the model and tracks which one is
 * selected. It also gives each page its position in the list through GetIndex.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.PagesAndLayers
{
    /// <summary>
    /// The pages of the printout; a page's index is its place in this list.
    /// </summary>
    public class PagesViewModel : BaseSettingsBlockViewModel<PagesTabContent>, IPageIndexInfo
    {
        private PageViewModel selectedPage;

        public PagesViewModel(PagesTabContent model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
            // A null page array counts as empty. The repository is cast with 'as', so a repository
            // of another type reaches each page as null.
            Pages = new ObservableCollection<PageViewModel>((model.Pages ?? new Page[0])
                .Select(page => new PageViewModel(page, this, repository as IPCBPrintPreviewRepository, factory)));
            // Starts on the first page, or null when there are none; this is set on the field, so
            // no change notice is raised.
            selectedPage = Pages.FirstOrDefault();
        }

        public override bool IsValid => true;

        public ObservableCollection<PageViewModel> Pages { get; }

        public PageViewModel SelectedPage
        {
            get { return selectedPage; }
            set { Set(ref selectedPage, value); }
        }

        /// <summary>
        /// Returns -1 for a page not in the list; indexes shift when pages are inserted or removed.
        /// </summary>
        public int GetIndex(PageViewModel page)
        {
            return Pages.IndexOf(page);
        }
    }
}
