// Stand-in for the host's Melnotro.Controls.Wpf.AsyncCommand: a command that runs an asynchronous action.
using System;
using System.Threading.Tasks;

namespace Melnotro.Controls.Wpf
{
    public class AsyncCommand : AsyncCommand<object>
    {
        public AsyncCommand(Func<Task> performActionAsync, Func<bool> canExecuteFn = null, bool allowCancellation = false, bool allowConcurrentExecutions = true)
            : base(_ => performActionAsync(), canExecuteFn == null ? (Func<object, bool>)null : _ => canExecuteFn(), allowCancellation, allowConcurrentExecutions)
        {
        }

        public AsyncCommand(Func<Task> performActionAsync, bool allowCancellation, bool allowConcurrentExecutions)
            : this(performActionAsync, null, allowCancellation, allowConcurrentExecutions)
        {
        }
    }
}
