// Stand-in for the host's interop interface Rt_AdvSim.ICodeModelsGenerator.
namespace Rt_AdvSim
{
    public interface ICodeModelsGenerator
    {
        void Generate();
        string GetDigitalDataText();
        string GetComponentsText();
        string GetModelsText();
    }
}
