// Stand-in for the host's interop interface Rt_Schematic.ISch_ImageParameter.
namespace Rt_Schematic
{
    public interface ISch_ImageParameter : ISch_Parameter
    {
        ISch_BasicContainer GetState_SchBasicContainer();
    }
}
