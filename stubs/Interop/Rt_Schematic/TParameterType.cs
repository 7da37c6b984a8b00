// Stand-in for the host's interop enum Rt_Schematic.TParameterType.
namespace Rt_Schematic
{
    public enum TParameterType
    {
        eParameterType_String,
        eTextParameter,
        String = eTextParameter,
        eBooleanParameter,
        eParameter = eParameterType_String,
        eParameterString = eParameterType_String,
        eSchString = eParameterType_String,
        eParameterType_Boolean = eBooleanParameter,
        eParameterType_Real,
        eParameterType_Time
    }
}
