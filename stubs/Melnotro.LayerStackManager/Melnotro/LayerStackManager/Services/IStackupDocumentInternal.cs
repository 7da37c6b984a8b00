// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Services.IStackupDocumentInternal.
using Melnotro.LayerStackManager.LayerSchema;

namespace Melnotro.LayerStackManager.Services
{
    public interface IStackupDocumentInternal : IStackupDocument
    {
        ILayerSchema LayerSchema { get; }
    }
}
