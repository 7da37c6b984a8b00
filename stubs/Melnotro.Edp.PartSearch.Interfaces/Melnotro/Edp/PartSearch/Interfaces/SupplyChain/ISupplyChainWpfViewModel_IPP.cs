// Stand-in for the part search contract Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfViewModel_IPP.
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Edp.SupplyChain.Contracts;

namespace Melnotro.Edp.PartSearch.Interfaces.SupplyChain
{
    public interface ISupplyChainWpfViewModel_IPP : ISupplyChainWpfViewModel
    {
        /// <summary>Sets the part the next load is about.</summary>
        void Init(DesignComponentDescriptorBase descriptor);

        Task LoadSupplyChainDataAsync(CancellationToken cancellationToken);
    }
}
