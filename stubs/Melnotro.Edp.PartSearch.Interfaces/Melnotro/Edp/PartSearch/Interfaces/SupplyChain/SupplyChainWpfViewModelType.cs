// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.SupplyChain.SupplyChainWpfViewModelType.
namespace Melnotro.Edp.PartSearch.Interfaces.SupplyChain
{
    public enum SupplyChainWpfViewModelType
    {
        VaultBased,
        FileBased,
        IPP
    }
}
