// Stand-in for the part search views' supply chain view model of the Interactive Properties panel.
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;

namespace Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels
{
    public class SupplyChainViewModel_IPP : ISupplyChainWpfViewModel_IPP
    {
        public SupplyChainViewModel_IPP(bool withPartChoiceLists) => WithPartChoiceLists = withPartChoiceLists;

        public bool WithPartChoiceLists { get; }
    }
}
