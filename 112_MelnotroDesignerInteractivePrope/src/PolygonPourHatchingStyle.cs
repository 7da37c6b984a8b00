/*
 * Gives the polygon pour hatching styles, with HatchStyle90 set explicitly to zero and the others
 * following in order.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PolygonPourHatchingStyle
{
    HatchStyle90 = 0,
    HatchStyle45,
    HatchStyleHorizontal,
    HatchStyleVertical,
}
