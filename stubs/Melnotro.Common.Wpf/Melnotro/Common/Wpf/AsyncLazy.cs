// Stand-in for the host's Melnotro.Common.Wpf.AsyncLazy<T>: a value made once by an async factory, awaited by every reader.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Melnotro.Common.Wpf
{
    public class AsyncLazy<T> : Lazy<Task<T>>
    {
        public AsyncLazy(Func<Task<T>> taskFactory) : base(() => Task.Run(taskFactory))
        {
        }

        public TaskAwaiter<T> GetAwaiter() => Value.GetAwaiter();
    }
}
