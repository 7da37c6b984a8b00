// Stand-in for the host's Melnotro.Pcb.Common.Helpers.LayerNameGeneratorHelper: default layer names from short names.
namespace Melnotro.Pcb.Common.Helpers
{
    public static class LayerNameGeneratorHelper
    {
        public static string GetLayerDefaultName(string shortName)
        {
            return "Mechanical " + shortName;
        }
    }
}
