using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers
{
    /// <summary>
    /// Which cavity part types a pin holds at most once: the contact that fills the cavity, the plug
    /// that closes an empty one and the locator. Seals and other parts may be stacked.
    /// </summary>
    public static class HarnessCavityPartTypeHelper
    {
        public static bool IsSingleCavityType(THarnessCavityPartType cavityType)
        {
            switch (cavityType)
            {
                case THarnessCavityPartType.Normal:
                case THarnessCavityPartType.eHarnessCavityType_Crimp:
                case THarnessCavityPartType.HoleSeal:
                case THarnessCavityPartType.eHarnessCavityType_Plug:
                case THarnessCavityPartType.HARNESS_CAVITY_PART_LOCATOR:
                    return true;
                default:
                    return false;
            }
        }
    }
}
