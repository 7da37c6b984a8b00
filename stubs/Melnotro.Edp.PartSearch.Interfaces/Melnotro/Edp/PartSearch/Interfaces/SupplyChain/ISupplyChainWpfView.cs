// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfView.
namespace Melnotro.Edp.PartSearch.Interfaces.SupplyChain
{
    public interface ISupplyChainWpfView
    {
    }
}
