// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.ViaSpan.ILayerStackViaTypesEntity.
using System;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager.Module.IppIntegration.Adapters;

namespace Melnotro.LayerStackManager.Integrations.ViaSpan
{
    public interface ILayerStackViaTypesEntity : ILayerStackEntity
    {
        bool IsViaSpanSelected { get; }
        string Name { get; set; }
        bool CanEdit { get; set; }
        ViaSpanType ViaType { get; set; }
        Guid StartLayerId { get; set; }
        Guid StopLayerId { get; set; }
        bool IsSymmetric { get; set; }
        bool CanBeSymmetric { get; set; }
        string CanNotBeSymmetricReason { get; set; }
        ViaSpanItem[] AvailableViaTypes { get; }
        ConductiveLayerItem[] AvailableViaSpanStartStopLayers { get; }
        IValidationResult ViaSpanValidationResults { get; }
    }
}
