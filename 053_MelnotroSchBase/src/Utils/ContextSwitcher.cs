using System;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Sch.Interfaces.Core;

namespace Melnotro.Sch.Base.Utils
{
    /// <summary>
    /// Runs work in the chosen execution context and waits for it: main-thread work goes through
    /// the registered synchronization context, data-model work runs on the calling thread.
    /// </summary>
    public class ContextSwitcher
    {
        public ContextSwitcher(ExecutionContext context)
        {
            Context = context;
        }

        public ExecutionContext Context { get; set; }

        public void Invoke(Action action)
        {
            if (Context == ExecutionContext.MainThread)
            {
                MainContextSync(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Runs the action at once when the caller is on the main thread or no main context was
        /// captured; otherwise queues it on the main context and blocks until it has run.
        /// </summary>
        public static void MainContextSync(Action action)
        {
            var syncContext = IoCProvider.ResolveOptional<ISynchronizationContext>();
            if (syncContext?.SyncContext == null || syncContext.IsMainThread())
            {
                action();
                return;
            }

            Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, syncContext.SyncContext).Wait();
        }

        /// <summary>
        /// The same switch for work that returns a value.
        /// </summary>
        public static T MainContextSync<T>(Func<T> func)
        {
            T result = default;
            MainContextSync(() => { result = func(); });
            return result;
        }
    }
}
