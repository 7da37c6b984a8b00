/*
 * Units for lengths, with fixed values: Mils 0, Millimeters 1.
 */
namespace Melnotro.Comparison.Pcb
{
    public enum LengthUnit
    {
        Mils        = 0,
        Millimeters = 1,
    }
}
