// Stand-in for the host's Melnotro.Sch.Interfaces.Core.ISynchronizationContext.
using System.Threading.Tasks;

namespace Melnotro.Sch.Interfaces.Core
{
    public interface ISynchronizationContext
    {
        TaskScheduler SyncContext { get; }
        bool Init();
        bool IsMainThread();
    }
}
