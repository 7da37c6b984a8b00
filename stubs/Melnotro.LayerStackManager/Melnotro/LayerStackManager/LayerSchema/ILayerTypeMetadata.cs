// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.LayerSchema.ILayerTypeMetadata.
namespace Melnotro.LayerStackManager.LayerSchema
{
    public interface ILayerTypeMetadata
    {
        LayerKind Kind { get; }
    }
}
