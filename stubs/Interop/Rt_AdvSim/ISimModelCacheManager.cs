// Stand-in for the host's interop interface Rt_AdvSim.ISimModelCacheManager: the cache of simulation models.
namespace Rt_AdvSim
{
    public interface ISimModelCacheManager
    {
        void UpdateCache(Rt_Schematic.ISch_Implementation implementation);
    }
}
