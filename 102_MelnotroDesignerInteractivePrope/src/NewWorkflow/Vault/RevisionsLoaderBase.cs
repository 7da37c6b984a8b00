using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.NewWorkflow
{
    /// <summary>
    /// Loads, in the background, what the vault knows about the revisions the selected objects come
    /// from; the derived loader reads the vault in LoadCore. Rows show the result when LoadingEnded
    /// is raised.
    /// </summary>
    public abstract class RevisionsLoaderBase<T> where T : class, IVaultItemRevision
    {
        private readonly T[] items;
        private CancellationTokenSource cancellation;

        protected RevisionsLoaderBase(T[] items)
        {
            this.items = items ?? Array.Empty<T>();
        }

        public event EventHandler LoadingEnded;

        /// <summary>True when every object names a vault and a revision in it.</summary>
        public bool IsInVault => items.Length > 0 && items.All(i => !string.IsNullOrEmpty(i.VaultGUID) && !string.IsNullOrEmpty(i.RevisionGUID));

        /// <summary>True when the client is signed in to its server.</summary>
        public bool IsVaultConnected => DXP.Edms.IsConnectedToServer();

        /// <summary>True when all objects come from the same vault.</summary>
        public bool VaultIsDefined => items.Select(i => i.VaultGUID).Distinct(StringComparer.OrdinalIgnoreCase).Count() == 1;

        /// <summary>True when all objects come from the same revision.</summary>
        public bool DataIsDefined => items.Select(i => i.RevisionGUID).Distinct(StringComparer.OrdinalIgnoreCase).Count() == 1;

        public bool IsLoading { get; private set; }

        public bool ErrorOccurred { get; private set; }

        /// <summary>
        /// Starts loading; a load still running is cancelled first.
        /// </summary>
        public async Task LoadAsync()
        {
            cancellation?.Cancel();
            cancellation = new CancellationTokenSource();
            IsLoading = true;
            ErrorOccurred = false;
            try
            {
                await LoadCore(cancellation.Token);
            }
            catch (Exception ex)
            {
                ErrorOccurred = true;
                OnErrorWhileLoading(ex);
            }
            finally
            {
                IsLoading = false;
                LoadingEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The selected objects' revisions; a revision is available when it names its vault, item and
        /// revision.
        /// </summary>
        protected IEnumerable<(bool IsAvailable, string VaultGUID, string ItemGUID, string RevisionGUID)> EnumerateRevisions()
        {
            return items.Select(i => (
                !string.IsNullOrEmpty(i.VaultGUID) && !string.IsNullOrEmpty(i.ItemGUID) && !string.IsNullOrEmpty(i.RevisionGUID),
                i.VaultGUID, i.ItemGUID, i.RevisionGUID));
        }

        protected abstract Task LoadCore(CancellationToken cancellationToken);

        protected virtual void OnErrorWhileLoading(Exception ex)
        {
        }
    }
}
