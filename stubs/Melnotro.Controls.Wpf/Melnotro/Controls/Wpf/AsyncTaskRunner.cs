// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.AsyncTaskRunner: starts a task without waiting and logs its failure.
using System;
using System.Threading.Tasks;

namespace Melnotro.Controls.Wpf
{
    public static class AsyncTaskRunner
    {
        public static async void RunAsync(Func<Task> task)
        {
            try
            {
                await task();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
            }
        }
    }
}
