// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.IBranchSectionStack.
namespace Melnotro.LayerStackManager
{
    public interface IBranchSectionStack
    {
    }
}
