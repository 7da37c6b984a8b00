/*
 * Queues actions on a WPF Dispatcher at ContextIdle priority, grouped by dispatcher and source
 * key, so a caller can cancel every pending action for one key or for all keys at once. Each key
 * maps to a SourceState holding a cancellation source and the ids of actions still in flight.
 * Thread-pool continuations drop finished ids, then remove a cancelled, drained state and, once it
 * has no keys, the dispatcher entry. Input-priority execution bypasses this tracking.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Helpers;

public static class DeferredDispatcherQueueHelper
{
    private static long nextOperationId = 0;
    private static readonly ConcurrentDictionary<Dispatcher, ConcurrentDictionary<string, SourceState>> DispatcherToSources = new(new ReferenceEqualityComparer<Dispatcher>());

    private static void Cancel(SourceState state)
    {
        // A fresh source is swapped in before the old one is cancelled, so actions scheduled
        // afterwards get a live token while those already queued see cancellation; the old source
        // is disposed on exit.
        using var sourceSnapShot = Interlocked.Exchange(ref state.CancellationSource, new());
        sourceSnapShot.Cancel();
        state.PendingOperations.Clear();
    }

    private static void TryRemovingDispatcherIfEmpty(Dispatcher dispatcher, ConcurrentDictionary<string, SourceState> sources)
    {
        if (sources.IsEmpty)
            DispatcherToSources.TryRemove(dispatcher, out var _);
    }

    public static void ExecuteImmediatelyWithInputPriority(Dispatcher dispatcher, Action action)
    {
        if (dispatcher == null)
            throw new ArgumentNullException(nameof(dispatcher));
        if (action == null)
            throw new ArgumentNullException(nameof(action));
        dispatcher.InvokeAsync(action, DispatcherPriority.Input);
    }

    public static void ScheduleForContextIdle(Dispatcher dispatcher, string sourceKey, Action action)
    {
        if (dispatcher == null)
            throw new ArgumentNullException(nameof(dispatcher));
        if (string.IsNullOrEmpty(sourceKey))
            throw new ArgumentException($"{nameof(sourceKey)} cannot be null or empty", nameof(sourceKey));
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        var sources = DispatcherToSources.GetOrAdd(dispatcher, static _ => new(StringComparer.InvariantCulture));
        var state = sources.GetOrAdd(sourceKey, static _ => new());

        // The current source is captured so the continuation can tell whether this generation was
        // cancelled, even after Cancel has replaced it.
        var sourceSnapShot = state.CancellationSource;
        var cancellationToken = state.CancellationSource.Token;
        // The id is unique across all dispatchers and keys; PendingOperations uses its byte value
        // only as a placeholder, acting as a set.
        long operationId = Interlocked.Increment(ref nextOperationId);
        state.PendingOperations[operationId] = 0;
        // The token is passed to the dispatcher and also checked inside the delegate, so a cancel
        // arriving after dequeue still skips the action; the continuation runs whether the task
        // completed, faulted or was cancelled.
        dispatcher.InvokeAsync(() => { cancellationToken.ThrowIfCancellationRequested(); action.Invoke(); }, DispatcherPriority.ContextIdle, cancellationToken).Task.ContinueWith(_ =>
        {
            state.PendingOperations.TryRemove(operationId, out var _);
            // The key is removed only when its generation was cancelled, nothing is pending, and
            // the entry still holds this same state rather than a newer one.
            if (sourceSnapShot.IsCancellationRequested && state.PendingOperations.IsEmpty 
                && sources.TryGetValue(sourceKey, out var latestState) && ReferenceEquals(latestState, state)
                && sources.TryRemove(sourceKey, out var _))
                TryRemovingDispatcherIfEmpty(dispatcher, sources);
        }, TaskScheduler.Default);
    }

    public static void CancelAllScheduledActions(Dispatcher dispatcher, string sourceKey)
    {
        if (dispatcher == null)
            throw new ArgumentNullException(nameof(dispatcher));
        var sources = DispatcherToSources.GetOrAdd(dispatcher, static _ => new(StringComparer.InvariantCulture));
        if (string.IsNullOrEmpty(sourceKey))
        {
            // An empty or null key cancels and removes every source under this dispatcher.
            foreach (var kv in sources)
            {
                Cancel(kv.Value);
                if (sources.TryRemove(kv.Key, out var _))
                    TryRemovingDispatcherIfEmpty(dispatcher, sources);
            }
        }
        else
        {
            if (sources.TryGetValue(sourceKey, out var state))
            {
                Cancel(state);
                if (sources.TryRemove(sourceKey, out var _))
                    TryRemovingDispatcherIfEmpty(dispatcher, sources);
            }
        }
    }

    /// <summary>
    /// Dispatcher keys are matched by reference, independent of any overridden equality.
    /// </summary>
    private sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
    {
        public bool Equals(T? x, T? y) => ReferenceEquals(x, y);
        public int GetHashCode(T obj) => RuntimeHelpers.GetHashCode(obj);
    }

    /// <summary>
    /// CancellationSource is a field because Cancel replaces it through Interlocked.Exchange, which
    /// needs a ref.
    /// </summary>
    private sealed class SourceState
    { public CancellationTokenSource CancellationSource = new();
        public ConcurrentDictionary<long, byte> PendingOperations = [];
    }
}
