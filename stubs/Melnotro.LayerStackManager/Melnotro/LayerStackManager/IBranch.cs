// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IBranch.
namespace Melnotro.LayerStackManager
{
    public interface IBranch
    {
    }
}
