// Stand-in for the host's interop interface Rt_Schematic.ISch_Wire.
namespace Rt_Schematic
{
    public interface ISch_Wire : ISch_BasicPolyline
    {
        ISch_BasicContainer GetState_SchBasicContainer();
    }
}
