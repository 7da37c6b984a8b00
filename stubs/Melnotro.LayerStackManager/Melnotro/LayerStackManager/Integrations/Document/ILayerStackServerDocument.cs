// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Document.ILayerStackServerDocument.
using Melnotro.LayerStackManager.Integrations;

namespace Melnotro.LayerStackManager.Integrations.Document
{
    public interface ILayerStackServerDocument
    {
        ILayerStackEntity[] GetSelectedEntities();
    }
}
