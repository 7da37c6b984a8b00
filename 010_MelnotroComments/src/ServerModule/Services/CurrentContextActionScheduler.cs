using System;
using System.Collections.Concurrent;
using System.Threading;
using Melnotro.Comments.Contracts.Services;

namespace Melnotro.Comments.ServerModule.Services
{
  /// <summary>
  /// Runs actions, in order, on the synchronization context it was created on; without one they
  /// run at once on the caller's thread.
  /// </summary>
  public class CurrentContextActionScheduler : ICurrentContextActionScheduler
  {
    private readonly SynchronizationContext context = SynchronizationContext.Current;
    private readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

    public bool IsEmpty => actions.IsEmpty;

    public void Schedule(Action action)
    {
      if (context == null)
      {
        action();
        return;
      }

      actions.Enqueue(action);
      context.Post(_ => RunNext(), null);
    }

    private void RunNext()
    {
      if (actions.TryDequeue(out var action))
      {
        action();
      }
    }
  }
}
