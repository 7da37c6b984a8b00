// Stand-in for the host's interop enum Rt_Schematic.THarnessBrush.
namespace Rt_Schematic
{
    public enum THarnessBrush
    {
        eBrush_Solid,
        eBrush_Forward,
        eHarnessBrushSolid,
        eHarnessBrushBlackWeave,
        eHarnessBrushRedWeave,
        eHarnessBrushYellowWeave
    }
}
