// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.DesignComponentDescriptorBase: what a supply chain lookup is asked about.
namespace Melnotro.Edp.SupplyChain.Contracts
{
    public abstract class DesignComponentDescriptorBase
    {
    }
}
