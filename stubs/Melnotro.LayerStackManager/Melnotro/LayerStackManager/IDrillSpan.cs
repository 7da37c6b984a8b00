// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IDrillSpan.
namespace Melnotro.LayerStackManager
{
    public interface IDrillSpan
    {
    }
}
