// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.DrillSpan.ILayerStackDrillSpanEntity.
using System;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager.Module.IppIntegration.Adapters;

namespace Melnotro.LayerStackManager.Integrations.DrillSpan
{
    public interface ILayerStackDrillSpanEntity : ILayerStackEntity
    {
        bool IsDrillSpanSelected { get; }
        string Name { get; set; }
        Guid? StartLayerId { get; set; }
        Guid? StopLayerId { get; set; }
        bool IsSymmetric { get; set; }
        bool CanBeSymmetric { get; set; }
        string CanNotBeSymmetricReason { get; set; }
        ConductiveLayerItem[] AvailableDrillSpanStartStopLayers { get; }
        IValidationResult DrillSpanValidationResults { get; }
    }
}
