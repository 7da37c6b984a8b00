using System;
using System.Threading.Tasks;

namespace ProjectHistory.Utility
{
    internal static class TaskHelper
    {
        /// <summary>
        /// Lets a command return while the task runs; a failure is logged, as nothing awaits it.
        /// </summary>
        public static async void FireAndForget(Task task, bool continueOnCapturedContext)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception exc)
            {
                LoggerManager.GetLogger().Error($"Background task failed: {exc}");
            }
        }
    }
}
