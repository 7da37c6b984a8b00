/*
 * Keeps the known search sources, both the ones the provider lists and virtual ones added by
 * callers. It turns each source into a root "All" category plus one category per category id, each
 * with its own CategoryContextViewModel stored in a dictionary keyed by that category. Selection
 * in the categories panel decides the current context, and lookups by name, library path or source
 * GUID search the stored contexts. Removing a source drops every context that refers to it and
 * asks the panel to remove its categories. Provider sources are matched by UniqueId on update;
 * virtual sources are replaced by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.Search.Common.View.Properties;
using Melnotro.Edp.Search.Common.View.Services;

namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    /// <summary>
    /// The search sources (servers and libraries) as root categories with their categories, and a
    /// category context for each. Choosing a category raises the "CategorySelected" event.
    /// </summary>
    public class SearchSourcesViewModel : NotifyPropertyChangedBase
    {
        private readonly ISearchSourcesProvider sourcesProvider;
        private readonly IComponentSearchOptionsManager optionsManager;
        private readonly IEventManager eventManager;
        /// <summary>
        /// Sources from the provider, compared by UniqueId, so UpdateSources never adds one twice.
        /// </summary>
        private readonly List<ISearchSource> sources = new List<ISearchSource>();
        /// <summary>
        /// Sources supplied through AddOrReplaceVirtualSource, kept apart so a reset can spare
        /// them.
        /// </summary>
        private readonly List<ISearchSource> virtualSources = new List<ISearchSource>();
        /// <summary>
        /// One context per category view model; AddContext fills it and RemoveSource empties it.
        /// </summary>
        private readonly Dictionary<CategoryViewModel, CategoryContextViewModel> contexts = new Dictionary<CategoryViewModel, CategoryContextViewModel>();

        public SearchSourcesViewModel(ISearchSourcesProvider sourcesProvider, IComponentSearchOptionsManager optionsManager, IEventManager eventManager)
        {
            this.sourcesProvider = sourcesProvider;
            this.optionsManager = optionsManager;
            this.eventManager = eventManager;
            // Selecting a category only starts the event; the returned task is not awaited.
            CategoriesPanel = new CategoriesPanelViewModel(_ => eventManager.RaiseEventAsync("CategorySelected").ConfigureAwait(false));
            // Runs at construction so the sources the provider already lists get their categories
            // straight away.
            UpdateSources();
        }

        public CategoriesPanelViewModel CategoriesPanel { get; }
        public string CurrentContextId { get; private set; }

        public CategoryContextViewModel GetCurrentContext()
        {
            var category = CategoriesPanel.SelectedCategory;
            // Null when nothing is selected or when the selected category has no context.
            return category != null && contexts.TryGetValue(category, out var context) ? context : null;
        }

        /// <summary>
        /// Matches only all-category contexts, so each source answers with its root; the name
        /// comparison is case-sensitive.
        /// </summary>
        public CategoryContextViewModel GetContextByName(string name) => contexts.Values.FirstOrDefault(c => c.CategoryViewModel.IsAllCategory && c.SearchSource.Name == name);

        /// <summary>
        /// Only local library sources take part, and their paths compare without case.
        /// </summary>
        public CategoryContextViewModel GetLocalLibraryContext(string filePath) =>
            contexts.Values.FirstOrDefault(c => c.SearchSource is ILocalLibrarySearchSource library && string.Equals(library.Path, filePath, StringComparison.OrdinalIgnoreCase));

        public CategoryContextViewModel GetAllCategoryContext(string sourceGuid) =>
            contexts.Values.FirstOrDefault(c => c.CategoryViewModel.IsAllCategory && c.SearchSource.Guid == sourceGuid);

        /// <summary>
        /// Editing server data takes an editor licence, whatever the source.
        /// </summary>
        public bool CanEditServerData() =>
            DXP.Utils.CheckUsingEditorLicense(DXP.GlobalVars.Client?.GetServerModuleByName("WorkspaceManager") as RT_ClientServerInterface.IServerSecurity);

        /// <summary>Adds the sources the provider lists that have no categories yet.</summary>
        public void UpdateSources()
        {
            // Example: the provider lists sources with UniqueId 1 and 2 and 1 is already known, so
            // only 2 is added and gets categories.
            foreach (var source in sourcesProvider.GetSources().Where(s => sources.All(known => known.UniqueId != s.UniqueId)))
            {
                sources.Add(source);
                AddCategories(source);
            }
        }

        public void ResetSourcesCache(bool keepVirtualSources)
        {
            // Iterates over a copy because RemoveSource removes from the list being read; the same
            // holds for the virtual list below.
            foreach (var source in sources.ToList())
            {
                RemoveSource(source);
            }

            // With keepVirtualSources true, the virtual sources keep their categories and
            // contexts.
            if (!keepVirtualSources)
            {
                virtualSources.ToList().ForEach(RemoveSource);
            }
        }

        /// <summary>
        /// Removes only provider sources that are local libraries; virtual sources are left alone.
        /// </summary>
        public void ResetLocalLibrarySourcesCache() => sources.OfType<ILocalLibrarySearchSource>().Cast<ISearchSource>().ToList().ForEach(RemoveSource);

        public Task RecreateSourcesAsync(bool keepVirtualSources)
        {
            // Removing first makes UpdateSources treat every provider source as new and build
            // fresh contexts; the work is synchronous and the returned task is already complete.
            ResetSourcesCache(keepVirtualSources);
            UpdateSources();
            return Task.FromResult(0);
        }

        /// <summary>A virtual source (a similar search) replaces one with the same GUID.</summary>
        public void AddOrReplaceVirtualSource(ISearchSource source)
        {
            // Replacement matches by Guid, whereas RemoveVirtualSource matches by UniqueId.
            virtualSources.Where(s => s.Guid == source.Guid).ToList().ForEach(RemoveSource);
            virtualSources.Add(source);
            AddCategories(source);
        }

        public void RemoveVirtualSource(string uniqueId) => virtualSources.Where(s => s.UniqueId == uniqueId).ToList().ForEach(RemoveSource);

        public void SetCurrentSourceContext(string sourceGuid)
        {
            var context = GetAllCategoryContext(sourceGuid);
            if (context != null)
            {
                // Nothing changes when the source has no all-category context.
                CategoriesPanel.SetSelected(context.CategoryViewModel);
            }
        }

        public void SaveStates()
        {
            foreach (var source in sources)
            {
                // Each provider source is given a newly created settings object; virtual sources
                // are not passed to the options manager.
                optionsManager.SaveCategoriesSettings(source.UniqueId, new CategoriesSettings());
            }
        }

        /// <summary>
        /// Stays null when there is no current context.
        /// </summary>
        public void SaveCurrentContextId() => CurrentContextId = GetCurrentContext()?.GetCurrentSearchSourceKey();

        private void AddCategories(ISearchSource source)
        {
            // The root uses the source's Guid as its id and the localized All text as its name,
            // and only the root goes into RootScopeCategories.
            var root = new CategoryViewModel(source.Guid, Resources.All, source.IsManaged, true);
            CategoriesPanel.CategoriesCollection.RootScopeCategories.Add(root);
            AddContext(source, root);
            // A source whose Categories is null gets only its root.
            foreach (var categoryId in source.Categories ?? Enumerable.Empty<string>())
            {
                AddContext(source, new CategoryViewModel(categoryId, categoryId, source.IsManaged, false));
            }
        }

        private void AddContext(ISearchSource source, CategoryViewModel category)
        {
            CategoriesPanel.CategoriesCollection.AllCategories.Add(category);
            // Indexer assignment replaces any context already stored for an equal category.
            contexts[category] = new CategoryContextViewModel(source, category, optionsManager);
        }

        private void RemoveSource(ISearchSource source)
        {
            sources.Remove(source);
            virtualSources.Remove(source);
            // Contexts are matched to the source object itself; the copy allows removing from the
            // dictionary inside the loop.
            foreach (var context in contexts.Values.Where(c => c.SearchSource == source).ToList())
            {
                contexts.Remove(context.CategoryViewModel);
                // Called for each context of the source, not only for its root.
                CategoriesPanel.RemoveRootCategory(context.CategoryViewModel);
            }
        }

        public override string ToString() => GetCurrentContext()?.ToString() ?? string.Empty;
    }
}
