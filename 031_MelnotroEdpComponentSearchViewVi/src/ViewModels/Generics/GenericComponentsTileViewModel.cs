/*
 * Fills a tile list with the generic components of every online server source, shown while the
 * search is empty. Populate clears Tiles, then asks each server source that is not offline, in the
 * provider's order, for everything in the fixed generic category with an empty keyword and no
 * revision GUIDs, and wraps each result in a ComponentViewModel.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.View.Utils.DragAndDrop;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels.Generics
{
    /// <summary>
    /// The tiles of generic components of the online servers, shown above an empty search.
    /// </summary>
    public class GenericComponentsTileViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Category id passed to each server search; only components filed under it become tiles.
        /// </summary>
        private const string GenericCategory = "Generic Components";
        private readonly IInternalOptions internalOptions;
        private readonly ISearchSourcesProvider sourcesProvider;

        public GenericComponentsTileViewModel(IInternalOptions internalOptions, ISearchSourcesProvider sourcesProvider)
        {
            this.internalOptions = internalOptions;
            this.sourcesProvider = sourcesProvider;
        }

        public bool IsAvailable => internalOptions.IsGenericComponentsLogicEnabled;
        public ObservableCollection<ComponentViewModel> Tiles { get; } = new ObservableCollection<ComponentViewModel>();
        public ComponentDragAndDropManager GenericComponentDragAndDropManager { get; } = new ComponentDragAndDropManager();

        public async Task Populate()
        {
            // Clearing first makes a repeated Populate replace the tiles instead of appending a
            // second copy.
            Tiles.Clear();
            foreach (var source in sourcesProvider.GetSources().OfType<IServerSearchSource>().Where(s => !s.IsOffline))
            {
                // Sources are awaited one after another, so tiles come grouped by source;
                // ConfigureAwait(true) resumes on the captured context before adding to the bound
                // collection.
                foreach (var component in await source.SearchAsync(GenericCategory, string.Empty, new string[0]).ConfigureAwait(true))
                {
                    Tiles.Add(new ComponentViewModel(component));
                }
            }
        }
    }
}
