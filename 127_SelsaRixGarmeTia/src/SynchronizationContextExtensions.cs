/*
 * Runs delegates on a captured SynchronizationContext, typically a UI thread. Execute uses Send,
 * which blocks until func has run and then returns the value captured in the closure. The
 * ExecuteAsync overloads use Post, return at once and carry their parameters in the closure. The
 * state argument is always null.
 */
using System.Threading;

namespace SelsaRix.GarmeTia
{
    public static class SynchronizationContextExtensions
    {
        public static T Execute<T>(this SynchronizationContext context, System.Func<T> func)
        {
            var uiResult = default(T);
            context.Send((state) =>
            {
                uiResult = func();
            }, null);
            return uiResult;
        }

        public static void ExecuteAsync(this SynchronizationContext context, System.Action func)
        {
            context.Post((state) =>
            {
                func();
            }, null);
        }

        public static void ExecuteAsync<T>(this SynchronizationContext context, System.Action<T> func, T param)
        {
            context.Post((state) =>
            {
                func(param);
            }, null);
        }

        public static void ExecuteAsync<T1, T2>(this SynchronizationContext context, System.Action<T1, T2> func, T1 param1, T2 param2)
        {
            context.Post((state) =>
            {
                func(param1, param2);
            }, null);
        }

    }
}
