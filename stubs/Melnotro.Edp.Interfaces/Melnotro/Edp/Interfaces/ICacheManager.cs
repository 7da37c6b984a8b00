// Stand-in for the host's Melnotro.Edp.Interfaces.ICacheManager: a module whose offline cache the host can measure and clear.
namespace Melnotro.Edp.Interfaces
{
    public interface ICacheManager
    {
        long GetCacheSize();
        void ClearCache();
    }
}
