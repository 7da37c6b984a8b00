// Stand-in for the host's interop interface Rt_AdvSim.ISimModelFile.
namespace Rt_AdvSim
{
    public interface ISimModelFile
    {
        string GetModelFilename();
    }
}
