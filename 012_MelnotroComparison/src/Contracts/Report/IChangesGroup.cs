/*
 * Describes a group of changes with an id, display text and an optional order index.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public interface IChangesGroup
    {
        string Id { get; }
        string DisplayText { get; }
        int? OrderIndex { get; }
    }
}
