/*
 * Drives the component search panel's view model with an in-memory server source. Server matches
 * components by revision list when that list is not empty, otherwise by name substring ignoring
 * case, and then by category. Create builds the panel the way the host would: a new PluginHost,
 * AFS workspace answers, options, one shared EventManager, and finally the first root category
 * selected. Found reads the revision guids the current context shows. The tests cover typing a
 * keyword, parameter facets, the latest-only switch, keywords kept per context, licence-gated
 * commands, EDM delete notifications, the offline view, and workspaces loading while the UI thread
 * reads them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CSharpPlugin;
using System.Threading.Tasks;
using Host;
using Interop;
using Melnotro.Edp.ComponentSearch.Interfaces;
using Melnotro.Edp.ComponentSearch.Interfaces.Models;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.View.Services;
using Melnotro.Edp.ComponentSearch.View.Utils.DragAndDrop;
using Melnotro.Edp.ComponentSearch.View.ViewModels;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Generics;
using Melnotro.Edp.Search.Common.View.Services;
using Xunit;

namespace Components.Tests
{
    public class ComponentSearchViewModelTests
    {
        /// <summary>
        /// IsManaged is always true. A component counts as the latest revision unless a test says
        /// otherwise, has no parameters by default, and preloads its models at once.
        /// </summary>
        private class Component : IComponent
        {
            public string ItemGuid { get; set; }
            public string RevisionGuid { get; set; }
            public string Name { get; set; }
            public string CategoryId { get; set; }
            public bool IsManaged => true;
            public bool IsLatestRevision { get; set; } = true;
            public IReadOnlyDictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
            public Task PreLoadModelsForPlacement() => Task.FromResult(0);
        }

        /// <summary>A server that finds components by name, in a category, or by revision.</summary>
        private class Server : IServerSearchSource, ISearchSourcesProvider
        {
            public readonly List<Component> Components = new List<Component>();
            public string Guid => "S1";
            public string UniqueId => "S1";
            public string Name => "Server";
            public SearchSourceType Type => SearchSourceType.Server;
            public bool IsManaged => true;
            public bool IsOffline { get; set; }
            public IEnumerable<string> DefaultFields => new[] { "Name" };
            public IEnumerable<string> Categories => new[] { "Resistors" };
            /// <summary>
            /// The server is its own only source, so one object acts as both provider and source.
            /// </summary>
            public IReadOnlyList<ISearchSource> GetSources() => new[] { this };

            /// <summary>
            /// A non-empty revision list takes priority over the keyword. The keyword is matched as
            /// a lowercase substring, so "res" finds "RES 10k" and "RES 1k". A null category lets
            /// any category through.
            /// </summary>
            public Task<IReadOnlyList<IComponent>> SearchAsync(string categoryId, string keyword, IReadOnlyCollection<string> revisionGuids) =>
                Task.FromResult<IReadOnlyList<IComponent>>(Components
                    .Where(c => revisionGuids.Count > 0 ? revisionGuids.Contains(c.RevisionGuid) : c.Name.ToLower().Contains(keyword.ToLower()))
                    .Where(c => categoryId == null || c.CategoryId == categoryId).ToList());
        }

        /// <summary>
        /// By default every GetIsWorkspacesLoaded call answers true.
        /// </summary>
        private static ComponentSearchViewModel Create(Server server, bool adoption = false, params Rt_EDMS.IEDMS_UserWorkspaceInfo[] workspaces) =>
            Create(server, adoption, _ => true, workspaces);

        /// <summary>
        /// workspacesLoaded answers each GetIsWorkspacesLoaded call, so a test decides when loading
        /// ends.
        /// </summary>
        private static ComponentSearchViewModel Create(Server server, bool adoption, Func<object[], object> workspacesLoaded, params Rt_EDMS.IEDMS_UserWorkspaceInfo[] workspaces)
        {
            new PluginHost();
            var afs = DXP.GlobalVars.Client.GetAFSManager();
            HostObject.Answer(afs, "GetIsWorkspacesLoaded", workspacesLoaded);
            HostObject.Answer(afs.GetWorkspaces(), "GetEnumerable", workspaces);
            var options = HostObject.Create<IComponentSearchOptionsManager>();
            var internalOptions = HostObject.Create<IInternalOptions>();
            HostObject.Answer(internalOptions, "IsAutoSearchEnabled", true);
            HostObject.Answer(internalOptions, "IsComponentsAdoptionLogicEnabled", adoption);
            var events = new EventManager();
            var sources = new SearchSourcesViewModel(server, options, events);
            // The sources and the view model share one EventManager, through which they exchange
            // events.
            var viewModel = new ComponentSearchViewModel(null, options, sources, new GenericComponentsTileViewModel(internalOptions, server), events,
                new CommandSender(), null, new ComponentDragAndDropManager(), new LocalLibraryManager(), internalOptions, null);
            // Selecting the first root category gives the view model the current category context
            // that Found and the tests read.
            sources.CategoriesPanel.SelectFirstRootCategory();
            return viewModel;
        }

        private static Server ServerWithParts()
        {
            var server = new Server();
            server.Components.Add(new Component { ItemGuid = "I1", RevisionGuid = "R1", Name = "RES 10k", CategoryId = "Resistors", Parameters = new Dictionary<string, string> { ["Value"] = "10k" } });
            // R0 is an older revision of item I1 and is not the latest. R3 is in the Capacitors
            // category and has no Value parameter.
            server.Components.Add(new Component { ItemGuid = "I1", RevisionGuid = "R0", Name = "RES 10k", CategoryId = "Resistors", IsLatestRevision = false, Parameters = new Dictionary<string, string> { ["Value"] = "10k" } });
            server.Components.Add(new Component { ItemGuid = "I2", RevisionGuid = "R2", Name = "RES 1k", CategoryId = "Resistors", Parameters = new Dictionary<string, string> { ["Value"] = "1k" } });
            server.Components.Add(new Component { ItemGuid = "I3", RevisionGuid = "R3", Name = "CAP 1u", CategoryId = "Capacitors" });
            return server;
        }

        /// <summary>
        /// Results are returned as revision guids in display order.
        /// </summary>
        private static string[] Found(ComponentSearchViewModel viewModel) =>
            viewModel.CurrentCategoryContext.SearchContextViewModel.SearchResultViewModel.FoundComponents.Select(c => c.Component.RevisionGuid).ToArray();

        [Fact]
        public void TypingInTheSearchBoxSearchesTheSelectedSourceForLatestRevisions()
        {
            var host = new PluginHost();
            HostObject.Answer(DXP.GlobalVars.Client.GetAFSManager(), "GetIsWorkspacesLoaded", true);
            // The provider is a shared singleton, so it is cleared to drop any sources left by
            // earlier tests.
            SearchSourcesProvider.Instance.Sources.Clear();
            SearchSourcesProvider.Instance.Sources.Add(ServerWithParts());
            // The view model of the panel the host creates through the plug-in's module; the panel's view opens the first source when it is made.
            var viewModel = ((ComponentSearchServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Melnotro.Edp.ComponentSearch.View.dll"))).ViewModel;
            viewModel.UpdateContexts();

            // "res" matches both resistors. R0 is left out as not the latest, and "CAP 1u" does
            // not match.
            viewModel.SearchBoxViewModel.SearchText = "res";

            Assert.Equal("S1", viewModel.CurrentCategoryContext.SearchSource.Guid);
            Assert.Equal(new[] { "R1", "R2" }, Found(viewModel));
        }

        [Fact]
        public async Task ParameterFiltersAndTheLatestSwitchNarrowTheResults()
        {
            var viewModel = Create(ServerWithParts());
            var search = viewModel.CurrentCategoryContext.SearchContextViewModel;
            // The value is given as "10K" but selects the revisions whose Value is "10k".
            search.ParameterFilters.Select("Value", "10K");

            viewModel.IsShowOnlyLatest = false;
            Assert.Equal(new[] { "R1", "R0" }, Found(viewModel));
            // The facet counts two components, R1 and R0.
            Assert.Equal(2, search.ParameterFilters.Facets["Value"]["10k"]);

            viewModel.IsShowOnlyLatest = true;
            Assert.Equal(new[] { "R1" }, Found(viewModel));

            // The search is by revision R3, which exists on the server, yet nothing is shown.
            await viewModel.SearchMultipleRevisions(new List<string> { "R3" });
            Assert.Empty(Found(viewModel));
        }

        [Fact]
        public void SwitchingCategoryKeepsEachContextsKeyword()
        {
            var viewModel = Create(ServerWithParts());
            viewModel.SearchBoxViewModel.SearchText = "1k";
            var allContext = viewModel.CurrentCategoryContext;

            // Switching to "Resistors" creates a new context. The search box then shows that
            // context's empty keyword, while the earlier context keeps "1k".
            viewModel.SearchSourcesViewModel.CategoriesPanel.SelectCategoryByHridOrFirst("Resistors");

            Assert.NotSame(allContext, viewModel.CurrentCategoryContext);
            Assert.Equal(string.Empty, viewModel.SearchBoxViewModel.SearchText);
            Assert.Equal("1k", allContext.SearchContextViewModel.SearchKeywordFilter.Text);
        }

        [Fact]
        public void LibraryImportAndMigrationNeedAnEditorLicence()
        {
            var viewModel = Create(ServerWithParts());

            // The host grants no editor licence, so both library commands stay disabled.
            Assert.False(viewModel.GetIsEditorsLicenseValue());
            Assert.False(viewModel.ImportLibraryCommand.CanExecute(null));
            Assert.False(viewModel.MigrateLibraryCommand.CanExecute(null));
        }

        [Fact]
        public void ASyncNotificationRemovesTheDeletedItemsFromTheGrid()
        {
            var viewModel = Create(ServerWithParts());
            viewModel.SearchBoxViewModel.SearchText = "res";
            var notification = HostObject.Create<RT_ClientServerInterface.IEDM_Notification>();
            HostObject.Answer(notification, "GetCode", 10);
            // The notification carries code 10 and item I2. R2, the only revision of I2 among the
            // results, leaves the grid while R1 stays.
            HostObject.Answer(notification, "GetDItemGUID", "I2");

            viewModel.ProcessEdmNotification(notification);

            Assert.Equal(new[] { "R1" }, Found(viewModel));
        }
    
        [Fact]
        public void TheOfflineCacheViewShowsForAnOfflineServerUntilTheUserChoosesCachedData()
        {
            var workspace = HostObject.Create<Rt_EDMS.IEDMS_UserWorkspaceInfo>();
            HostObject.Answer(workspace, "GetName", "Team");
            var server = ServerWithParts();
            server.IsOffline = true;
            // Adoption logic is on, the server is offline and one workspace named "Team" is
            // offered.
            var viewModel = Create(server, true, workspace);

            Assert.Equal("Team", Assert.Single(viewModel.AvailableWorkSpaces).DisplayValue);
            Assert.Equal(SpecialViewType.OfflineModeInfo, viewModel.CurrentSpecialViewType);
            Assert.True(viewModel.ShowConnectionLostWarning);

            // Choosing cached data closes the offline special view.
            viewModel.UseCachedDataCommand.Execute(null);

            Assert.Equal(SpecialViewType.None, viewModel.CurrentSpecialViewType);
        }

        /// <summary>Holds what is posted to it, as a UI thread busy reading a property runs no continuation.</summary>
        private class HeldContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();
            /// <summary>
            /// Post queues callbacks instead of running them, so posted continuations run only when
            /// the test takes them from Posted.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state) => Posted.Add(() => callback(state));
        }

        [Fact]
        public void TheWorkspacesReadWhileTheyLoadAreEmptyUntilTheLoadEnds()
        {
            var workspace = HostObject.Create<Rt_EDMS.IEDMS_UserWorkspaceInfo>();
            HostObject.Answer(workspace, "GetName", "Team");
            var context = new HeldContext();
            // calls counts GetIsWorkspacesLoaded calls.
            var calls = 0;
            // The host reports the workspaces loaded once the panel has read them.
            var panelRead = new ManualResetEventSlim();
            ComponentSearchViewModel viewModel = null;
            int? readWhileLoading = null;
            var uiThread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(context);
                // The first call sees Increment return 1 and answers false without waiting. Every
                // later call blocks until panelRead is set, or for up to 10 seconds, and answers
                // whether it was set.
                viewModel = Create(ServerWithParts(), false, _ => Interlocked.Increment(ref calls) > 1 && panelRead.Wait(10000), workspace);
                readWhileLoading = viewModel.AvailableWorkSpaces.Count;
            }) { IsBackground = true };
            uiThread.Start();

            // The UI thread must finish within 10 seconds, so neither creating the panel nor
            // reading the workspaces may wait for the load.
            Assert.True(uiThread.Join(10000));
            Assert.Equal(0, readWhileLoading);
            panelRead.Set();
            // Once the load is released, posted continuations run one at a time on this thread.
            // This stops when the workspace appears or when nothing is posted within 5 seconds.
            while (viewModel.AvailableWorkSpaces.Count == 0 && context.Posted.TryTake(out var continuation, 5000))
                continuation();
            Assert.Equal("Team", Assert.Single(viewModel.AvailableWorkSpaces).DisplayValue);
        }
    }
}
