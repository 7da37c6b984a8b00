/*
 * Gives the polygon pour pad surround modes: Octagons, fixed at zero, or Arcs.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PolygonPourPadSurroundMode
{
    Octagons = 0,
    Arcs,
}
