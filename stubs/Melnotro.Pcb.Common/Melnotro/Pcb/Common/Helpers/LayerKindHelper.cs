// Stand-in for the host's Melnotro.Pcb.Common.Helpers.LayerKindHelper: mechanical layer kind names and groups.
using RT_PCB;

namespace Melnotro.Pcb.Common.Helpers
{
    public static class LayerKindHelper
    {
        public static string GetMechanicalLayerKindDescription(TMechanicalLayerKind kind)
        {
            var name = kind.ToString();
            return name.Substring(name.IndexOf('_') + 1).Replace('_', ' ');
        }

        // None of the kinds the stand-in interop declares is a via-structure kind.
        public static bool IsViaStructureKind(TMechanicalLayerKind kind)
        {
            return false;
        }
    }
}
