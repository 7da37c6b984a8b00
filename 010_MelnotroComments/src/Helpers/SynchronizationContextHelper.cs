using System.Threading;
using System.Windows.Threading;


namespace Melnotro.Comments.Helpers
{
  internal static class SynchronizationContextHelper
  {
    private const int UiThreadManagedId = 1;   //according to app log
    
    /// <summary>
    /// Only acts on the thread with managed id 1; on any other thread, or when a context already
    /// exists, it does nothing.
    /// </summary>
    public static void EnsureUiCurrentContextHasBeenSetup()
    {
      //in some cases CurrentThread is UI, but its SynchronizationContext is null
      if(Thread.CurrentThread.ManagedThreadId == UiThreadManagedId &&
        SynchronizationContext.Current == null)
      {
        //this Dispatcher.CurrentDispatcher will take the UI one because the thread is UI with ManagedId == 1
        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
      }
    }
  }
}
