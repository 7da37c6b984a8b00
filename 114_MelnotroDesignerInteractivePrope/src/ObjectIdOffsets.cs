/*
 * Holds three fixed integer offsets for schematic component groups as constants.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH;

public class ObjectIdOffsets
{
    public const int SchVoltageComponents = 1000;
    public const int SchGenericComponents = 900;
    public const int SchSimulationGenericComponents = 800;
}
