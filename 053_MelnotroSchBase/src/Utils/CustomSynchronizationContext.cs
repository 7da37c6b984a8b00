using System.Threading;

namespace Melnotro.Sch.Base.Utils
{
    /// <summary>
    /// The context of a process without a message loop: posted work runs on the thread pool,
    /// sent work at once.
    /// </summary>
    public class CustomSynchronizationContext : SynchronizationContext
    {
        public override SynchronizationContext CreateCopy() => new CustomSynchronizationContext();
    }
}
