using System.Collections.Generic;
using System.Linq;
using System.Text;
using DXP;
using Melnotro.Edp.PartSearch.Plugin.EdpInteraction;
using Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using RT_ClientServerInterface;

namespace Melnotro.Edp.PartSearch.Plugin
{
    /// <summary>
    /// The part search server module: its panel and the part search the host calls.
    /// </summary>
    public class PluginServerModule : ServerModule
    {
        public const string Name = "PartSearch";

        public PluginServerModule(IClient client, string moduleName)
            : base(client, moduleName)
        {
            PartSearch = new PartSearchManager(this);
            // The component search panel lists the part request actions through the same helper.
            Melnotro.Edp.Search.Common.View.Services.ServiceFactory.Instance.DxpHelper = new DxpHelper();
        }

        /// <summary>The part search as the host and the other plug-ins reach it.</summary>
        public RT_PartSearch.IPartSearch PartSearch { get; }

        public PartSearchViewModel Panel { get; private set; }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName) => null;

        public void StartPanel(bool show)
        {
            if (Panel == null)
            {
                Panel = new PartSearchViewModel();
            }
        }

        /// <summary>Puts the keywords in the panel and, when asked, runs the search.</summary>
        public void Search(string searchString, bool runSearch)
        {
            StartPanel(false);
            Panel.Filters.SearchKeywordText = searchString;
            if (runSearch)
            {
                Panel.SearchCommand.Execute(null);
            }
        }

        public IEnumerable<ManufacturerPart> GetSelectedManufacturerParts() => Panel?.SelectedParts.Select(p => p.Data) ?? Enumerable.Empty<ManufacturerPart>();
    }
}
