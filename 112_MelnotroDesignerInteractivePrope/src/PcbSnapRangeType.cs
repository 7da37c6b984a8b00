/*
 * Names the snap range kinds, and Manual, not Default, is zero and so the default value.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public enum PcbSnapRangeType
{
    Manual,

    Fixed,

    Multiplier,

    Default
}
