// Stand-in for the host's interop enum Rt_Schematic.THarnessCavityPartType.
namespace Rt_Schematic
{
    public enum THarnessCavityPartType
    {
        Normal,
        TopSeal,
        BottomSeal,
        HoleSeal,
        HARNESS_CAVITY_PART_LOCATOR,
        eHarnessCavityType_Crimp,
        eHarnessCavityType_Plug,
        eHarnessCavityType_Seal,
        eHarnessCavityType_Other
    }
}
