// Stand-in for the host's Melnotro.Edp.PartSearch.Interfaces.PartSearchEntry: records the last search panel request and hands
// supply chain view models on to the part search the host has loaded (the "PartSearch" server module).
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;

namespace Melnotro.Edp.PartSearch.Interfaces
{
    public class PartSearchEntry
    {
        public static PartSearchEntry Instance { get; } = new PartSearchEntry();

        public string ShownSearch { get; private set; }

        public void ShowSearchPanel(string searchString) => ShownSearch = searchString;

        /// <summary>The part search of the loaded "PartSearch" module, or null when the host has none.</summary>
        public IPartSearchManager Manager
        {
            get
            {
                var module = DXP.GlobalVars.Client?.GetServerModuleByName("PartSearch");
                return module?.GetType().GetProperty("PartSearch")?.GetValue(module) as IPartSearchManager;
            }
        }

        public ISupplyChainWpfViewModel CreateSupplyChainWpfViewModel(SupplyChainWpfViewModelType type) => Manager?.CreateSupplyChainWpfViewModel(type);
    }
}
