/*
 * Converts between the two-part fill setting of the property model, a fill mode plus a hatching
 * style, and the single hatch-style value of the PCB API. ToPolyHatchStyle merges the pair into
 * one value, and ToPolygonPourFillMode recovers only the mode half. The direction half comes from
 * PolygonPourHatchingStyleHelper.ToPolygonPourHatchingStyle. Both methods throw
 * UnexpectedCaseException for a value they do not list.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using global::System;
    using RT_PCB;

    public static class PolygonPourFillModeHelper
    {
        public static TPolyHatchStyle ToPolyHatchStyle(PolygonPourFillMode fillMode, PolygonPourHatchingStyle hatchingStyle)
        {
            switch (fillMode)
            {
                case PolygonPourFillMode.None:
                    return TPolyHatchStyle.ePolyNoHatch;
                case PolygonPourFillMode.Solid:
                    return TPolyHatchStyle.ePolySolidHatch;
                case PolygonPourFillMode.Hatched:
                    // The hatching style is consulted only for hatched fills and is ignored for
                    // None and Solid. For example, Hatched with HatchStyle45 gives ePoly45Hatch.
                    switch (hatchingStyle)
                    {
                        case PolygonPourHatchingStyle.HatchStyle45:
                            return TPolyHatchStyle.ePoly45Hatch;
                        case PolygonPourHatchingStyle.HatchStyle90:
                            return TPolyHatchStyle.ePoly90Hatch;
                        case PolygonPourHatchingStyle.HatchStyleHorizontal:
                            return TPolyHatchStyle.ePolyHorzHatch;
                        case PolygonPourHatchingStyle.HatchStyleVertical:
                            return TPolyHatchStyle.ePolyVertHatch;
                        default:
                            throw new UnexpectedCaseException();
                    }
                default:
                    throw new UnexpectedCaseException();
            }
        }

        public static PolygonPourFillMode ToPolygonPourFillMode(this TPolyHatchStyle hatchStyle)
        {
            switch (hatchStyle)
            {
                case TPolyHatchStyle.ePolyNoHatch:
                    return PolygonPourFillMode.None;
                case TPolyHatchStyle.ePolySolidHatch:
                    return PolygonPourFillMode.Solid;
                // All four directional hatch styles collapse to Hatched, so the direction is lost
                // here and must be read separately.
                case TPolyHatchStyle.ePoly90Hatch:
                case TPolyHatchStyle.ePoly45Hatch:
                case TPolyHatchStyle.ePolyVertHatch:
                case TPolyHatchStyle.ePolyHorzHatch:
                    return PolygonPourFillMode.Hatched;
                default:
                    throw new UnexpectedCaseException();
            }
        }
    }
}
