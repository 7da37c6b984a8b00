// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Services.IStackupDocumentInternal.
using System;
using Melnotro.LayerStackManager.Component.Configuration;
using Melnotro.LayerStackManager.LayerSchema;
using Melnotro.MaterialLibrary;

namespace Melnotro.LayerStackManager.Services
{
    public interface IStackupDocumentInternal : IStackupDocument
    {
        ILayerSchema LayerSchema { get; }
        Guid DocumentId { get; }
        IMaterialLibrary MaterialLibrary { get; }
        bool IsRigidFlex2 { get; }
        IFeatureSetManager FeatureSetManager { get; }
    }
}
