// Stand-in for the part search views' supply chain view model of a library file component.
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;

namespace Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels
{
    public class SupplyChainViewModel_FileBased : ISupplyChainWpfViewModel
    {
        public SupplyChainViewModel_FileBased(bool withPartChoiceLists) => WithPartChoiceLists = withPartChoiceLists;

        public bool WithPartChoiceLists { get; }
    }
}
