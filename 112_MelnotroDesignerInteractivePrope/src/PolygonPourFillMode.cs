/*
 * Gives the polygon pour fill modes, and Solid is zero, so the default value is not None.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PolygonPourFillMode
{
    Solid, 
    Hatched, 
    None
}
