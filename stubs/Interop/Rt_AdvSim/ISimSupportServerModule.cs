// Stand-in for the host's interop interface Rt_AdvSim.ISimSupportServerModule.
namespace Rt_AdvSim
{
    public interface ISimSupportServerModule
    {
        ISimProbeManager GetSimProbeManager();
        ISimModelImplementationDocument GetSimModelImplementationDocumentByPath(string path);
        ISimProfileManager GetSimProfileManager();
        ISimModelCacheManager GetSimModelCacheManager();
    }
}
