// Stand-in for the host's interop enum SDFInterfaces.TVariableType: the kind of a wave.
namespace SDFInterfaces
{
    public enum TVariableType
    {
        ftAnalog,
        ftDigital
    }
}
