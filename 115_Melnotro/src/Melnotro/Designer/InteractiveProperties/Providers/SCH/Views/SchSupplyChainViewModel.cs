/*
 * Wraps a part-search supply chain model for one component view model, creating its side-panel
 * views and reloading supply chain data on request. ReloadAsync cancels any load in progress,
 * waits for it to end, then starts a new one. Each load first waits a short delay, so rapid calls
 * collapse into one, and it skips the work when the component descriptor equals the last one
 * loaded. The first reload subscribes to vault update notifications, which force the next reload
 * to run even for an unchanged descriptor, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;
using Melnotro.Edp.SupplyChain.Contracts;
using InteractiveProperties.Providers.SCH.Views.Extensions;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchSupplyChainViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Wait before each load; a newer reload cancels it, so only the last request in a burst
        /// reaches the inner model.
        /// </summary>
        private static readonly TimeSpan LoadDelay = TimeSpan.FromMilliseconds(300);

        private readonly SchComponentViewModel viewModel;
        private readonly ISupplyChainWpfViewModel_IPP innerModel;

        /// <summary>
        /// Descriptor of the last completed load; it is cleared while a load runs, so a load that
        /// fails or is cancelled after that point is not treated as done.
        /// </summary>
        private DesignComponentDescriptorBase previousDescriptor;
        private bool isInitialized;
        private bool forceReloadNeeded;

        private Task loadingTask;
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        private Control partChoiceSummary;


        public SchSupplyChainViewModel(SchComponentViewModel viewModel)
        {
            this.viewModel = viewModel;
            // Throws when part search cannot start, so no instance exists without a working inner
            // model.
            var result = EDP.Utils.InitializePartSearchServer();
            if (!result)
                throw new Exception("Can't initialize Part Search");

            innerModel = PartSearchEntry.Instance.CreateSupplyChainWpfViewModel(SupplyChainWpfViewModelType.ShortForSidePanel_IPP) as ISupplyChainWpfViewModel_IPP;
        }

        public void Dispose()
        {
            if (isInitialized)
            {
                isInitialized = false;
                SupplyChainEntry.VaultsUpdated -= SupplyChainEntryOnVaultsUpdated;
            }
        }

        public ISupplyChainWpfView CreateView()
        {
            return PartSearchEntry.Instance.CreateSupplyChainWpfView(innerModel);
        }

        public ISupplyChainWpfView CreateShortPartChoiceSummaryView()
        {
            return PartSearchEntry.Instance.CreateShortPartChoiceSummaryView_IPP(innerModel);
        }

        public Control PartChoiceSummary
        {
            // Created on first access and then reused, so repeated reads return the same control.
            get { return partChoiceSummary ?? (partChoiceSummary = CreateShortPartChoiceSummaryView().View); }
        }

        public async Task ReloadAsync()
        {
            EnsureInitialized();

            // Cancelling before awaiting the old task cuts short its delay or load, and its
            // exceptions are ignored so they cannot fail this call.
            tokenSource.Cancel();
            tokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = tokenSource.Token;
            if (loadingTask != null)
                await loadingTask.IgnoreAllExceptions();
            loadingTask = ReloadInternalAsync(cancellationToken);
            await loadingTask.IgnoreCancellation();
        }

        private async Task ReloadInternalAsync(CancellationToken cancellationToken)
        {
            var descriptor = GetComponentDescriptor();
            // A vault update forces one reload whatever the descriptor, and the flag is cleared at
            // once, so later equal descriptors are skipped again.
            if (!forceReloadNeeded)
            {
                if (descriptor.Equals(previousDescriptor))
                    return;
            }
            else
                forceReloadNeeded = false;

            await Task.Delay(LoadDelay, cancellationToken);
            previousDescriptor = null;
            innerModel.Init(descriptor);
            await innerModel.LoadSupplyChainDataAsync(cancellationToken);

            // Checked again after loading, so a load superseded midway does not record its
            // descriptor as loaded.
            cancellationToken.ThrowIfCancellationRequested();
            previousDescriptor = descriptor;
        }

        private DesignComponentDescriptorBase GetComponentDescriptor()
        {
            // Example: vault, item and revision GUIDs all set give a managed descriptor, while any
            // empty one falls back to the component's parameters.
            if (IsManaged())
                return new ManagedDesignComponentDescriptor(viewModel.VaultGUID, viewModel.ItemGUID, viewModel.RevisionGUID);
            else
                return new UnmanagedDesignComponentDescriptor(GetComponentParameters());
        }

        private bool IsManaged()
        {
            return !string.IsNullOrEmpty(viewModel.VaultGUID) &&
                   !string.IsNullOrEmpty(viewModel.ItemGUID) &&
                   !string.IsNullOrEmpty(viewModel.RevisionGUID);
        }

        private Dictionary<string, string> GetComponentParameters()
        {
            if (viewModel.Parameters != null)
                return viewModel.Parameters.ToDictionarySkipDuplicates(p => p.Name, p => p.Value, StringComparer.InvariantCultureIgnoreCase);
            return new Dictionary<string, string>(0);
        }

        private void EnsureInitialized()
        {
            if (!isInitialized)
            {
                // The flag prevents subscribing twice, and Dispose unsubscribes only when it is
                // set.
                isInitialized = true;
                SupplyChainEntry.VaultsUpdated += SupplyChainEntryOnVaultsUpdated;
            }
        }

        private void SupplyChainEntryOnVaultsUpdated()
        {
            // Only marks the next ReloadAsync call as forced and does not start a load.
            forceReloadNeeded = true;
        }
    }
}
