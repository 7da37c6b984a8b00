// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Implementation.IStackupDataTransactionContext.
namespace Melnotro.LayerStackManager.Implementation
{
    public interface IStackupDataTransactionContext
    {
    }
}
