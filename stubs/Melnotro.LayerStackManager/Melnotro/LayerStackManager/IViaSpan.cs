// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IViaSpan.
namespace Melnotro.LayerStackManager
{
    public interface IViaSpan
    {
    }
}
