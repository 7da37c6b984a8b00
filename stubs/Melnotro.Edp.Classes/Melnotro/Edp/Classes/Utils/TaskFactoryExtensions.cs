// Stand-in for the host's Melnotro.Edp.Classes.Utils.TaskFactoryExtensions: starts work on the caller's synchronization context.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.Edp.Classes.Utils
{
    public static class TaskFactoryExtensions
    {
        public static Task StartInCurrentSyncContext(this TaskFactory factory, Action action)
        {
            var scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
            return factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
        }
    }
}
