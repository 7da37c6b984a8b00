// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessPin.
namespace Rt_Schematic
{
    public interface ISch_HarnessPin : ISch_Pin
    {
        ISch_Parameter GetState_SchParameterByName(string name);
    }
}
