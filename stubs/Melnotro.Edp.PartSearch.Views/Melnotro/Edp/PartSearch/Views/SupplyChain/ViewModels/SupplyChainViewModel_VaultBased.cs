// Stand-in for the part search views' supply chain view model of a vault component.
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;

namespace Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels
{
    public class SupplyChainViewModel_VaultBased : ISupplyChainWpfViewModel
    {
        public SupplyChainViewModel_VaultBased(bool withPartChoiceLists) => WithPartChoiceLists = withPartChoiceLists;

        public bool WithPartChoiceLists { get; }
    }
}
