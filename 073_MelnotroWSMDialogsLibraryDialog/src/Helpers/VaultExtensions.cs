/*
 * Turns the vault's callback-based folder query into an awaitable Task, and adds a sequential
 * async fold over a sequence. GetFolders creates a TaskCompletionSource, passes the vault a
 * callback that holds it, and returns its Task. That task completes only when the vault calls
 * HandleResult.
 */
using System;
using System.Collections.Generic;
using Rt_EDMS;
using System.Threading.Tasks;
using IULB_FolderFilter = Rt_EDMS.IULB_FolderFilter;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Helpers
{
    public static class VaultExtensions
    {
        private static readonly TEDMS_VaultFlags EmptyRequestFlagSet = new TEDMS_VaultFlags
        {
            IsAllowEAC = false,
            IsBasicAccessOnly = false,
            IsCompression = false,
            IsRefreshSchema = false,
            IsResync = false,
            IsTwoWaySync = false,
            IsUsePagination = false,
            RevSyncMode = TEDMS_RevSyncControlMode.EDMS_SYNC_REV_DEFAULT_OPTION
        };

        private static void SetResult<TResult>(this TaskCompletionSource<TResult> tcs,
            object result)
        {
            // TrySetResult leaves an already completed task unchanged instead of throwing, and the
            // cast throws if result is not a TResult.
            tcs.TrySetResult((TResult)result);
        }

        /// <summary>
        /// Asks the server for the folders the filter picks and completes when its answer arrives.
        /// </summary>
        public static Task<IULB_FolderList> GetFolders(this IEDMS_Vault vault, IULB_FolderFilter filter, TEDMS_VaultFlags flags)
        {
            var tcs = new TaskCompletionSource<IULB_FolderList>();
            // No timeout is set, so the returned task stays pending until the callback runs.
            vault.GetFoldersByFilter(filter, flags, new FoldersCallback(tcs), null);
            return tcs.Task;
        }

        private sealed class FoldersCallback : IEDM_AsyncCallback
        {
            private readonly TaskCompletionSource<IULB_FolderList> tcs;

            public FoldersCallback(TaskCompletionSource<IULB_FolderList> tcs)
            {
                this.tcs = tcs;
            }

            public void HandleResult(IEDM_AsyncResult result)
            {
                // Casting to object makes this call bind to the SetResult extension above, not the
                // task source's own method, so the folder list is cast back and completion uses
                // TrySetResult.
                tcs.SetResult((object)((IULB_FoldersResult)result).GetFolders());
            }
        }

        public static async Task<TAccumulate> AggregateAsync<TSource, TAccumulate>(
            this IEnumerable<TSource> source,
            TAccumulate seed, Func<TAccumulate, TSource, Task<TAccumulate>> func)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (func == null)
                throw new ArgumentNullException(nameof(func));

            // Each step awaits before the next begins, so steps run strictly in order. An empty
            // source returns the seed unchanged, and an exception from func ends the fold and
            // faults the task.
            var result = seed;
            foreach (var element in source)
            {
                result = await func(result, element);
            }

            return result;
        }
    }
}
