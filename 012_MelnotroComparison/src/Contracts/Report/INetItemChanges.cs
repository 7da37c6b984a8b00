/*
 * Adds a net item's added, removed or unchanged state to a change container.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public interface INetItemChanges : IChangesContainer
    {
        NetItemChangesKind NetItemChangesKind { get; }
    }
}
