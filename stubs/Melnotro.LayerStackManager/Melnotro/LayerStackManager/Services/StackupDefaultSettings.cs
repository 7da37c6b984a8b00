// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Services.StackupDefaultSettings.
using Melnotro.Data.Dimensional;

namespace Melnotro.LayerStackManager.Services
{
    /// <summary>The values a new layer stack starts with.</summary>
    public static class StackupDefaultSettings
    {
        public static ElectricResistanceValue CopperResistance { get; } = new ElectricResistanceValue(1.724e-8);

        public static LengthValue ViaPlatingThickness { get; } = new LengthValue(1, LengthUnit.Mil);

        public static TemperatureValue AmbientTemperature { get; } = new TemperatureValue(20);

        public static TemperatureValue TemperatureRise { get; } = new TemperatureValue(10);
    }
}
