/*
 * Runs a call and absorbs only those failures whose exception message contains "access denied!" in
 * any letter case. In that case it returns null, or nothing, instead of throwing. Every other
 * exception is rethrown with its original stack.
 */
using System;
using System.Threading.Tasks;

namespace Melnotro.Comments.Helpers
{
    public static class CallWrapperHelper
    {
        public static async Task<T> RunAndHandleSessionExpiredAsync<T>(Func<Task<T>> call) where T : class
        {
            try
            {
                return await call();
            }
            catch (Exception ex)
            {
                if (ex.Message.IndexOf("access denied!", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Adapts a plain Task to the generic overload by returning null as an object, so both
        /// overloads share one message filter.
        /// </summary>
        public static async Task RunAndHandleSessionExpiredAsync(Func<Task> call)
        {
            await RunAndHandleSessionExpiredAsync<object>(async () =>
            {
                await call().ConfigureAwait(false);
                return null;
            });
        }

        /// <summary>
        /// Synchronous counterpart that applies the same message test.
        /// </summary>
        public static void RunAndHandleSessionExpired(Action call)
        {
            try
            {
                call();
            }
            catch (Exception ex)
            {
                if (ex.Message.IndexOf("access denied!", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return;
                }

                throw;
            }
        }
    }
}
