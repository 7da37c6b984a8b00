// Stand-in for the part search views' supply chain view model of the Interactive Properties panel: it holds the part it is
// set to and records each load; the supply chain server it would read stock and prices from is not rebuilt.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;
using Melnotro.Edp.SupplyChain.Contracts;

namespace Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels
{
    public class SupplyChainViewModel_IPP : ISupplyChainWpfViewModel_IPP
    {
        public SupplyChainViewModel_IPP(bool withPartChoiceLists) => WithPartChoiceLists = withPartChoiceLists;

        public bool WithPartChoiceLists { get; }

        public DesignComponentDescriptorBase Descriptor { get; private set; }

        public List<DesignComponentDescriptorBase> LoadedDescriptors { get; } = new List<DesignComponentDescriptorBase>();

        public void Init(DesignComponentDescriptorBase descriptor) => Descriptor = descriptor;

        public Task LoadSupplyChainDataAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            LoadedDescriptors.Add(Descriptor);
            return Task.CompletedTask;
        }
    }
}
