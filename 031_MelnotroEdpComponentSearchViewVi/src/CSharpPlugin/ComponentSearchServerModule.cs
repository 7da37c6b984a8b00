/*
 * Registers the component search panel with the host as a server module and builds a single view
 * model for it when the module is constructed. Every panel the host creates afterwards shows that
 * same view model inside a WinForms form through a WPF ElementHost. The options manager, event
 * manager and internal options are each created once and shared by every part of the view model
 * that takes them.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using DXP;
using Melnotro.Edp.ComponentSearch.ClientWrapper.Utils;
using Melnotro.Edp.ComponentSearch.Interfaces.SearchSources;
using Melnotro.Edp.ComponentSearch.Interfaces.Settings;
using Melnotro.Edp.ComponentSearch.View.Services;
using Melnotro.Edp.ComponentSearch.View.Utils.DragAndDrop;
using Melnotro.Edp.ComponentSearch.View.ViewModels;
using Melnotro.Edp.ComponentSearch.View.ViewModels.Generics;
using Melnotro.Edp.ComponentSearch.View.Views;
using Melnotro.Edp.Search.Common.View.Services;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    /// <summary>
    /// The component search panel's server module; the host asks for its panel by name. The panel searches
    /// the sources the program's component search engine lists.
    /// </summary>
    public class ComponentSearchServerModule : ServerModule
    {
        public ComponentSearchServerModule(IClient client) : base(client, "ComponentSearch")
        {
            var internalOptions = new InternalOptions();
            var optionsManager = new ComponentSearchOptionsManager(new StaticSettings(), new ConfigurableSettings());
            var eventManager = new EventManager();
            // The singleton search sources provider feeds both the sources list and the generic
            // components tiles, so both read the same set of sources.
            ViewModel = new ComponentSearchViewModel(null, optionsManager, new SearchSourcesViewModel(SearchSourcesProvider.Instance, optionsManager, eventManager),
                new GenericComponentsTileViewModel(internalOptions, SearchSourcesProvider.Instance), eventManager, new CommandSender(), null,
                new ComponentDragAndDropManager(), new LocalLibraryManager(), internalOptions, null);
        }

        public ComponentSearchViewModel ViewModel { get; }

        public override IServerView CreateServerView(string argName)
        {
            // The form's caption is reused as the view caption, so both always show the same text.
            var form = new ServerPanelForm { Text = "Components" };
            form.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new ComponentSearchPanel(ViewModel) });
            return new ServerPanelView(form, argName, form.Text);
        }

        /// <summary>
        /// This module opens no documents, so every document request returns null.
        /// </summary>
        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName) => null;
    }
}
