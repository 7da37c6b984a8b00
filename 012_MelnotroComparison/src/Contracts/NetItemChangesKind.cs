/*
 * Lists three states of a net item: unchanged, added or removed.
 */
namespace Melnotro.Comparison.Contracts
{
    public enum NetItemChangesKind
    {
        NotChanged,
        Added,
        Removed
    }
}
