// Stand-in for the host's interop enum Rt_Schematic.TParameter_ReadOnlyState.
namespace Rt_Schematic
{
    public enum TParameter_ReadOnlyState
    {
        eParameter_ReadOnlyState_SystemParameter,
    }
}
