// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.ILayerStack.
namespace Melnotro.LayerStackManager
{
    public interface ILayerStack
    {
    }
}
