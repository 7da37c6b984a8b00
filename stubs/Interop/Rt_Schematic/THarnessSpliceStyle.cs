// Stand-in for the host's interop enum Rt_Schematic.THarnessSpliceStyle.
namespace Rt_Schematic
{
    public enum THarnessSpliceStyle
    {
        eCircle,
        eInline
    }
}
