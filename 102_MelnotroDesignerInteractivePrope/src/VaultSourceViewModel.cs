/*
 * Describes where the selected objects come from in a vault. LoadDataAsync gathers their item
 * revisions and, when they all name one revision, reads the vault on a worker thread. It then
 * copies the outcome into read-only properties together and announces them with one change
 * notification followed by the Loaded event. The Show flags and the loaded state decide whether
 * the vault explorer command can run, and the command is re-queried whenever a load starts or
 * ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.Vault;
using Melnotro.Edp.Interfaces.DataHelpers;
using VaultInfo = Melnotro.Designer.InteractiveProperties.Common.Contracts.VaultInfo;

namespace Melnotro.Designer.InteractiveProperties.Common
{
    /// <summary>
    /// The "Source" section of the classic view models: the vault, item revision and lifecycle
    /// state the selected objects come from, read from the vault by LoadDataAsync.
    /// </summary>
    public class VaultSourceViewModel : INotifyPropertyChanged
    {
        private readonly IVaultSource source;
        private readonly IVaultHelperService vaultHelperService;
        private readonly VaultHelper vaultHelper;
        private SimpleCommand showInVaultExplorerCommand;

        public VaultSourceViewModel(IVaultSource source, string contentTypeGuid, IColorService colorService, IVaultHelperService vaultHelperService)
        {
            this.source = source;
            this.vaultHelperService = vaultHelperService;
            vaultHelper = new VaultHelper(vaultHelperService);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised when LoadDataAsync has read the source.</summary>
        public event EventHandler Loaded;

        public bool ShowChoose { get; set; } = true;

        public bool ShowUpdate { get; set; } = true;

        public bool ShowInVaultExplorer { get; set; } = true;

        public string SearchText { get; set; }

        public bool IsLoading { get; private set; }

        /// <summary>Every selected object names one and the same revision.</summary>
        public bool DefinedRevision { get; private set; }

        public bool IsInVault { get; private set; }

        /// <summary>The revision's vault is not installed here.</summary>
        public bool IsUnavailable { get; private set; }

        /// <summary>The vault no longer holds the revision.</summary>
        public bool IsDeleted { get; private set; }

        /// <summary>Reading the vault failed.</summary>
        public bool IsError { get; private set; }

        public string VaultHrid { get; private set; }

        public string RevisionHrid { get; private set; }

        public string RevisionId { get; private set; }

        public string RevisionState { get; private set; }

        public string RevisionDetails { get; private set; }

        /// <summary>How the revision stands against the latest one; the vault read here gives no such status.</summary>
        public string RevisionStatus { get; private set; }

        public ICommand ShowInVaultExplorerCommand =>
            showInVaultExplorerCommand ??= new SimpleCommand(ShowRevisionInVaultExplorer, () => ShowInVaultExplorer && IsInVault && DefinedRevision);

        public void RaiseCommandCanExecuteChanged()
        {
            showInVaultExplorerCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// OfType keeps only entries of the contracts' VaultInfo type and drops the others.
        /// </summary>
        public IEnumerable<VaultInfo> GetInstalledVaults() => vaultHelper.GetInstalledVaults().OfType<VaultInfo>();

        /// <summary>The installed vault all the selected revisions come from; null otherwise.</summary>
        public VaultInfo GetVaultInfo() => vaultHelper.GetVaultInfo(GetItemRevisions()) as VaultInfo;

        /// <summary>
        /// Reads the vault, revision and lifecycle state of the selected objects; a cancelled load
        /// leaves the values it had.
        /// </summary>
        public async Task LoadDataAsync(CancellationToken cancellationToken = default)
        {
            IsLoading = true;
            RaiseCommandCanExecuteChanged();
            try
            {
                var itemRevisions = GetItemRevisions();
                // Duplicates are merged ignoring case, so objects naming "ab" and "AB" count as
                // one revision and the first object stands for them. No revisions, or two
                // different ones, leave itemRevision null.
                var revisionGuids = itemRevisions.Select(r => r.RevisionGUID).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var itemRevision = revisionGuids.Count == 1 ? itemRevisions[0] : null;
                // The token only keeps the task from starting. If it is already cancelled,
                // awaiting throws after the finally block runs. Once Read has started it runs to
                // the end, and a later cancel is caught by the check below.
                var result = await Task.Run(() => Read(itemRevision), cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    // Returning here still runs the finally block, so loading ends and bindings
                    // refresh, but the values stay as they were and Loaded is not raised.
                    return;
                }

                // A single revision whose GUID is null or empty still leaves this false, for
                // instance when every object lacks a GUID.
                DefinedRevision = itemRevision != null && !string.IsNullOrEmpty(itemRevision.RevisionGUID);
                // An empty selection is never counted as in a vault, although All alone would be
                // true for it.
                IsInVault = itemRevisions.Any() && itemRevisions.All(vaultHelper.IsInVault);
                (VaultHrid, RevisionHrid, RevisionId, RevisionState, RevisionDetails, IsUnavailable, IsDeleted, IsError) = result;
            }
            finally
            {
                IsLoading = false;
                RaiseCommandCanExecuteChanged();
                // The properties have private setters that notify nothing, so this one empty-name
                // notification refreshes them all together.
                OnPropertyChanged(string.Empty);
            }

            Loaded?.Invoke(this, EventArgs.Empty);
        }

        private (string VaultHrid, string RevisionHrid, string RevisionId, string State, string Details, bool Unavailable, bool Deleted, bool Error) Read(IVaultItemRevision itemRevision)
        {
            if (itemRevision == null || string.IsNullOrEmpty(itemRevision.VaultGUID))
            {
                return (null, null, null, null, null, false, false, false);
            }

            try
            {
                var vault = vaultHelperService?.GetVaultManager()?.GetInstalledVaultByGUID(itemRevision.VaultGUID);
                if (vault == null)
                {
                    // The vault is not installed here, so only Unavailable is set.
                    return (null, null, null, null, null, true, false, false);
                }

                var revision = vaultHelperService.GetItemRevisionByGuid(itemRevision.VaultGUID, itemRevision.RevisionGUID);
                if (revision == null)
                {
                    // The vault answers but holds no such revision, so its name is kept and
                    // Deleted is set.
                    return (vault.GetHRID(), null, null, null, null, false, true, false);
                }

                var state = vault.LifeCycleStateByGUID(revision.GetLifeCycleStateGUID());
                return (vault.GetHRID(), revision.GetHRID(), revision.GetRevisionId(), state?.GetHRID(), revision.GetDescription(), false, false, false);
            }
            catch (Exception)
            {
                // Any exception from the vault calls becomes the Error flag with every value
                // cleared, so LoadDataAsync never sees it.
                return (null, null, null, null, null, false, false, true);
            }
        }

        /// <summary>
        /// Always returns a fresh list: a null source or a null revision list gives an empty one,
        /// and null entries are dropped.
        /// </summary>
        private List<IVaultItemRevision> GetItemRevisions() => source?.ItemRevisions?.Where(r => r != null).ToList() ?? new List<IVaultItemRevision>();

        private void ShowRevisionInVaultExplorer()
        {
            // The command runs only when all objects share one revision, so the first object
            // stands for all of them. With no objects, nulls are passed.
            var itemRevision = GetItemRevisions().FirstOrDefault();
            vaultHelperService?.ShowInVaultExplorer(itemRevision?.VaultGUID, itemRevision?.ItemGUID, itemRevision?.RevisionGUID);
        }

        private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
