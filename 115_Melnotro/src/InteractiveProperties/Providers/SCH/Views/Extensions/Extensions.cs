/*
 * Task helpers: two wrappers that await a task and swallow either every exception or only
 * cancellation, two TimeoutAfter overloads that race a task against a delay, and a dictionary
 * builder that keeps the first value for each repeated key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InteractiveProperties.Providers.SCH.Views.Extensions
{
    internal static class Extensions
    {
		public static async Task IgnoreAllExceptions(this Task task)
		{
			try
			{
				// ConfigureAwait(false) lets the continuation run without returning to the
				// captured synchronization context.
				await task.ConfigureAwait(false);
			}
			catch
			{
				// Ignore
			}
		}

		/// <summary>
		/// Only cancellation is swallowed, TaskCanceledException included because it derives from
		/// OperationCanceledException; every other exception still propagates.
		/// </summary>
		public static async Task IgnoreCancellation(this Task task)
		{
			try
			{
				await task.ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				// Ignore
			}
		}

		public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
		{
			using (var timeoutCancellationTokenSource = new System.Threading.CancellationTokenSource())
			{
				// WhenAny completes with whichever task finishes first. If the task wins, the
				// delay is cancelled so its timer is released, and awaiting the task rethrows any
				// fault it had. On timeout the original task is not cancelled and keeps running.
				if (await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token)) == task)
				{
					timeoutCancellationTokenSource.Cancel();
					return await task;
				}
				else
				{
					throw new TimeoutException("The operation has timed out.");
				}
			}
		}

		/// <summary>
		/// Same race as the generic overload, for tasks without a result.
		/// </summary>
		public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
		{
			using (var timeoutCancellationTokenSource = new System.Threading.CancellationTokenSource())
			{
				if (await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token)) == task)
				{
					timeoutCancellationTokenSource.Cancel();
					await task;
				}
				else
				{
					throw new TimeoutException("The operation has timed out.");
				}
			}
		}

        public static Dictionary<TKey, TValue> ToDictionarySkipDuplicates<TItem, TKey, TValue>(
        this IEnumerable<TItem> source,
        Func<TItem, TKey> keyFunction,
        Func<TItem, TValue> valueFunction,
        IEqualityComparer<TKey> keyComparer)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source));

        var map = new Dictionary<TKey, TValue>(keyComparer);
        foreach (var item in source)
        {
            var key = keyFunction(item);
            // The first occurrence of a key wins, and valueFunction is not called for later
            // duplicates. The comparer decides what counts as a duplicate; for example,
            // StringComparer.OrdinalIgnoreCase would merge "A" and "a".
            if (!map.ContainsKey(key))
            {
                var value = valueFunction(item);
                map.Add(key, value);
            }
        }

        return map;
    }

    public static Dictionary<TKey,TValue> ToDictionarySkipDuplicates<TItem, TKey, TValue>(
        this IEnumerable<TItem> source,
        Func<TItem, TKey> keyFunction,
        Func<TItem, TValue> valueFunction)
    {
        // Uses the default equality comparer for the key type.
        return source.ToDictionarySkipDuplicates(keyFunction, valueFunction, EqualityComparer<TKey>.Default);
    }
    }
}
