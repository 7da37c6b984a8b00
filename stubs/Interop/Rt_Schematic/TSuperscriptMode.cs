// Stand-in for the host's interop enum Rt_Schematic.TSuperscriptMode.
namespace Rt_Schematic
{
    public enum TSuperscriptMode
    {
        sNoSuperscript,
        sAlwaysSuperscript,
        sIfNotAlreadySuperscript
    }
}
