/*
 * Signals an EventWaitHandle from a one-shot System.Threading.Timer. The timer is created unarmed,
 * so nothing fires until Set(int) clears the event and arms it; the callback then signals the
 * event. Cancel disarms the timer and clears the event. Auto-reset mode releases one waiter per
 * expiry.
 */
using System.Threading;

namespace Melnotro.Performance
{
    /// <summary>
    /// A wait handle that becomes signalled when the time given to Set has passed.
    /// </summary>
    public sealed class WaitableTimer : EventWaitHandle
    {
        private readonly Timer timer;

        public WaitableTimer(bool manualReset)
            : base(false, manualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset)
        {
            timer = new Timer(_ => Set());
        }

        public void Set(int dueTimeMs)
        {
            Reset();
            timer.Change(dueTimeMs, Timeout.Infinite);
        }

        public void Cancel()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            Reset();
        }

        protected override void Dispose(bool explicitDisposing)
        {
            if (explicitDisposing)
            {
                timer.Dispose();
            }
            base.Dispose(explicitDisposing);
        }
    }
}
