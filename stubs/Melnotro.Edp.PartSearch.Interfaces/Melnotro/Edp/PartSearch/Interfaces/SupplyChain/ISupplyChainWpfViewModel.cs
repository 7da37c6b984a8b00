// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfViewModel.
namespace Melnotro.Edp.PartSearch.Interfaces.SupplyChain
{
    public interface ISupplyChainWpfViewModel
    {
    }
}
