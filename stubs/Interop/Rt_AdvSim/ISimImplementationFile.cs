// Stand-in for the host's interop interface Rt_AdvSim.ISimImplementationFile.
namespace Rt_AdvSim
{
    public interface ISimImplementationFile
    {
        string GetModelName();
        string GetNetlist();
    }
}
