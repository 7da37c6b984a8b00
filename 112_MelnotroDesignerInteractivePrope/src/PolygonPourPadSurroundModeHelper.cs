/*
 * Maps the pad-surround mode to and from a flag that is true for octagons and false for arcs.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using global::System;

    public static class PolygonPourPadSurroundModeHelper
    {
        public static bool ToBool(PolygonPourPadSurroundMode mode)
        {
            // Any mode other than Octagons, not just Arcs, gives false.
            return mode is PolygonPourPadSurroundMode.Octagons;
        }

        public static PolygonPourPadSurroundMode ToPolygonPourPadSurroundMode(this bool useOctagons)
        {
            if (!useOctagons)
            {
                return PolygonPourPadSurroundMode.Arcs;
            }

            return PolygonPourPadSurroundMode.Octagons;
        }
    }
}
