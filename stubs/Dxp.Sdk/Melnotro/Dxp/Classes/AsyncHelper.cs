// Stand-in for the host SDK's Melnotro.Dxp.Classes.AsyncHelper: waits for an async call from synchronous code without blocking on the caller's context.
using System;
using System.Threading.Tasks;

namespace Melnotro.Dxp.Classes
{
    public static class AsyncHelper
    {
        public static T RunSync<T>(Func<Task<T>> call)
        {
            return Task.Run(call).GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> call)
        {
            Task.Run(call).GetAwaiter().GetResult();
        }
    }
}
