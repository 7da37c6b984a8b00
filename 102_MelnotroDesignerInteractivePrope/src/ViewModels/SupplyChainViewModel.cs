using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;
using Melnotro.Edp.SupplyChain.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels
{
    /// <summary>
    /// The supply chain section of a component's view: it asks the part search's supply chain
    /// view model about the selected part, a vault revision or, unmanaged, the part's parameters.
    /// </summary>
    public abstract class SupplyChainViewModel : NotifyPropertyChangedBase, IDisposable
    {
        private static readonly TimeSpan LoadDelay = TimeSpan.FromMilliseconds(300);

        private readonly ISupplyChainDataSource dataSource;
        private DesignComponentDescriptorBase previousDescriptor;
        private Task loadingTask;
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        protected SupplyChainViewModel(ISupplyChainDataSource dataSource)
        {
            this.dataSource = dataSource;
            if (!EDP.Utils.InitializePartSearchServer())
                throw new Exception("Can't initialize Part Search");

            InnerModel = PartSearchEntry.Instance.CreateSupplyChainWpfViewModel(SupplyChainWpfViewModelType.IPP) as ISupplyChainWpfViewModel_IPP;
        }

        public ISupplyChainWpfViewModel_IPP InnerModel { get; }

        /// <summary>The part's parameters by name, for a part that is not in a vault.</summary>
        protected abstract Dictionary<string, string> GetComponentParameters();

        /// <summary>
        /// Only the latest request reaches the part search: an earlier one still waiting is
        /// cancelled, and a part that is already loaded is not loaded again.
        /// </summary>
        public async Task ReloadAsync()
        {
            tokenSource.Cancel();
            tokenSource = new CancellationTokenSource();
            var cancellationToken = tokenSource.Token;
            if (loadingTask != null)
            {
                try { await loadingTask; } catch (Exception) { }
            }

            loadingTask = ReloadInternalAsync(cancellationToken);
            try { await loadingTask; } catch (OperationCanceledException) { }
        }

        private async Task ReloadInternalAsync(CancellationToken cancellationToken)
        {
            var descriptor = GetComponentDescriptor();
            if (descriptor.Equals(previousDescriptor))
                return;

            await Task.Delay(LoadDelay, cancellationToken);
            previousDescriptor = null;
            InnerModel.Init(descriptor);
            await InnerModel.LoadSupplyChainDataAsync(cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            previousDescriptor = descriptor;
        }

        private DesignComponentDescriptorBase GetComponentDescriptor()
        {
            if (!string.IsNullOrEmpty(dataSource.VaultGUID) && !string.IsNullOrEmpty(dataSource.ItemGUID) && !string.IsNullOrEmpty(dataSource.RevisionGUID))
                return new ManagedDesignComponentDescriptor(dataSource.VaultGUID, dataSource.ItemGUID, dataSource.RevisionGUID);
            return new UnmanagedDesignComponentDescriptor(GetComponentParameters());
        }

        public void Dispose()
        {
            tokenSource.Cancel();
        }
    }
}
