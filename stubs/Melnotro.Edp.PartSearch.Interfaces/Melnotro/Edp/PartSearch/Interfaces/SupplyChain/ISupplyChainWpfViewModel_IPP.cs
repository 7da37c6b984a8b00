// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfViewModel_IPP.
namespace Melnotro.Edp.PartSearch.Interfaces.SupplyChain
{
    public interface ISupplyChainWpfViewModel_IPP : ISupplyChainWpfViewModel
    {
    }
}
