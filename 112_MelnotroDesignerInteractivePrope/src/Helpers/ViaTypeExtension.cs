/*
 * Adds IsSingleSide to via structure types: Single and Stacked return true, and every other value
 * returns false.
 */
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class ViaTypeExtension
    {
        public static bool IsSingleSide(this TViaStructureType type)
        {
            switch (type)
            {
                case TViaStructureType.eViaStructure_Single:
                case TViaStructureType.eViaStructure_Stacked:
                    return true;

                default:
                    return false;
            }
        }
    }
}
