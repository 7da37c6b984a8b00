// Stand-in for the host's interop interface Rt_AdvSim.ISimModelImplementationDocument.
namespace Rt_AdvSim
{
    public interface ISimModelImplementationDocument
    {
        ISimModelFile GetSimModelFile();
    }
}
