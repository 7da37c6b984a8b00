/*
 * Installs a new CustomSynchronizationContext on the calling thread unconditionally, so
 * initialization never depends on an existing context and always succeeds there.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.Sch.Base.Utils
{
    public class ArkSynchronizationContext : AdSynchronizationContext
    {
        protected override bool InitInternal()
        {
            SynchronizationContext.SetSynchronizationContext(new CustomSynchronizationContext());
            SyncContext = TaskScheduler.FromCurrentSynchronizationContext();
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Logger.Info("Main context initialized");
            return true;
        }
    }
}
