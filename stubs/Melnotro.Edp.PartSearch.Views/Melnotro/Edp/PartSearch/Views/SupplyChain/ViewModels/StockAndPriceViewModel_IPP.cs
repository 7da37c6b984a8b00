// Stand-in for the part search views' stock and price summary of the Interactive Properties panel.
namespace Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels
{
    public class StockAndPriceViewModel_IPP
    {
        public StockAndPriceViewModel_IPP(SupplyChainViewModel_IPP supplyChain) => SupplyChain = supplyChain;

        public SupplyChainViewModel_IPP SupplyChain { get; }
    }
}
