// Stand-in for the host's interop enum Rt_Schematic.TParameterSetStyle.
namespace Rt_Schematic
{
    public enum TParameterSetStyle
    {
        eLarge,
        eTiny
    }
}
