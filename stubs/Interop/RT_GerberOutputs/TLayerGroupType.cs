// Stand-in for the host's interop enum RT_GerberOutputs.TLayerGroupType.
namespace RT_GerberOutputs
{
    public enum TLayerGroupType
    {
        KLGT_BOARD_OUTLINE,
        KLGT_COPPER_LAYERS,
        KLGT_SILKSCREEN,
        KLGT_SOLDER_MASK,
        KLGT_PASTE_MASK,
        KLGT_MECHANICAL_LAYERS,
        KLGT_OTHER_LAYERS,
        KLGT_CUSTOM_LAYERS,
        KLGT_DRILL_AND_DRILL_GUIDE
    }
}
