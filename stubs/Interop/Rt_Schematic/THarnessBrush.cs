// Stand-in for the host's interop enum Rt_Schematic.THarnessBrush. The fill style writes solid as
// eBrush_Solid and the covering's behaviour reads it as eHarnessBrushSolid: one value, two names.
namespace Rt_Schematic
{
    public enum THarnessBrush
    {
        eBrush_Solid,
        eBrush_Forward,
        eHarnessBrushBlackWeave,
        eHarnessBrushRedWeave,
        eHarnessBrushYellowWeave,
        eHarnessBrushSolid = eBrush_Solid
    }
}
