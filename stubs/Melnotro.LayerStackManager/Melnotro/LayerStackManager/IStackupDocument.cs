// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IStackupDocument.
namespace Melnotro.LayerStackManager
{
    public interface IStackupDocument
    {
    }
}
