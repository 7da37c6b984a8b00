/*
 * Extracts the hatching direction from a PCB hatch-style value, as the counterpart of
 * PolygonPourFillModeHelper.ToPolygonPourFillMode.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using global::System;
    using RT_PCB;

    public static class PolygonPourHatchingStyleHelper
    {
        public static PolygonPourHatchingStyle ToPolygonPourHatchingStyle(this TPolyHatchStyle hatchStyle)
        {
            switch (hatchStyle)
            {
                case TPolyHatchStyle.ePoly90Hatch:
                    return PolygonPourHatchingStyle.HatchStyle90;
                case TPolyHatchStyle.ePoly45Hatch:
                    return PolygonPourHatchingStyle.HatchStyle45;
                case TPolyHatchStyle.ePolyHorzHatch:
                    return PolygonPourHatchingStyle.HatchStyleHorizontal;
                case TPolyHatchStyle.ePolyVertHatch:
                    return PolygonPourHatchingStyle.HatchStyleVertical;
                // No-hatch, solid and any other value give HatchStyle90, so a polygon without
                // hatching still reports a direction.
                default:
                    return PolygonPourHatchingStyle.HatchStyle90;
            }
        }
    }
}
