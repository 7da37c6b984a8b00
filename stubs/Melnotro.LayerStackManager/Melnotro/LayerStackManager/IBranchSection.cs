// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IBranchSection.
namespace Melnotro.LayerStackManager
{
    public interface IBranchSection
    {
    }
}
