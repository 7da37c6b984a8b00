// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.ILayerStackEntity.
using Melnotro.Data.Dimensional;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;

namespace Melnotro.LayerStackManager.Integrations
{
    public interface ILayerStackEntity : ILayerStackManagerEntity
    {
        int ElectricLayersCount { get; }
        int IsolationLayersCount { get; }
        LengthValue TotalThickness { get; }
        LengthValue ElectricLayersThickness { get; }
        LengthValue IsolationLayersThickness { get; }
        string StackName { get; set; }
        bool StackSymmetry { get; set; }
        bool LibraryCompliance { get; set; }
        bool ShowMasterStack { get; set; }
        RoughnessModelType RoughnessModelType { get; set; }
        LengthValue RoughnessFactorModelSR { get; set; }
        RelativePercentValue RoughnessFactorModelRF { get; set; }
        ElectricResistanceValue CopperResistance { get; set; }
        LengthValue ViaPlatingThickness { get; set; }
        TemperatureValue AmbientTemperature { get; set; }
        TemperatureValue TemperatureRise { get; set; }
        bool IsRigidFlex { get; }
        bool IsPrinted { get; }
        bool IsLayerStackSelected { get; }
        bool IsFlex { get; set; }
        IValidationResult ValidationResult { get; }
    }
}
