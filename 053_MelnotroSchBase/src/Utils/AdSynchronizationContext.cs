/*
 * Remembers the UI thread's task scheduler and managed thread id, so later code can check whether
 * it is running on that thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace Melnotro.Sch.Base.Utils
{
    public class AdSynchronizationContext : Interfaces.Core.ISynchronizationContext
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected int MainThreadId { get; set; }
        public TaskScheduler SyncContext { get; protected set; }

        public bool Init()
        {
            // Once initialized, a repeat call does not rebind but reports whether the caller is
            // the recorded main thread.
            if (SyncContext != null) return IsMainThread();

            try
            {
                return InitInternal();
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        protected virtual bool InitInternal()
        {
            // Returns false when the calling thread has no synchronization context.
            if (SynchronizationContext.Current == null) return false;
            SyncContext = TaskScheduler.FromCurrentSynchronizationContext();
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Logger.Info("Main context initialized");
            return true;
        }

        public bool IsMainThread()
        {
            // This is true before a successful Init.
            return SyncContext == null || Thread.CurrentThread.ManagedThreadId == MainThreadId;
        }
    }
}
