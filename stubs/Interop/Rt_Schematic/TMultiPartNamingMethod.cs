// Stand-in for the host's interop enum Rt_Schematic.TMultiPartNamingMethod.
namespace Rt_Schematic
{
    public enum TMultiPartNamingMethod
    {
        eMPNameDot
    }
}
