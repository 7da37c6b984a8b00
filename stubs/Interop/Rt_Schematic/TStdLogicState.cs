// Stand-in for the host's interop enum Rt_Schematic.TStdLogicState.
namespace Rt_Schematic
{
    public enum TStdLogicState
    {
        eUnknown
    }
}
