/*
 * Contracts shared by the comparison: the change categories attached to each difference, the
 * untyped object comparer that reports differences and identifying strings, the typed per-property
 * comparer, and the paths and kinds that select what to compare.
 */
using System;

namespace Melnotro.Comparison.Contracts
{
    public enum ChangesKind
    {
        NotChanged,
        Added,
        Removed,
        Updated
    }

    public interface IObjectComparer
    {
        Differences.ObjectDifference Compare(Object obj1, Object obj2, IComparisonContext context);
        Matching.IMatchingMethodsProvider MatchingMethodsProvider { get; }

        String GetDisplayText(Object obj);
        String GetName(Object obj);
        String GetHandle(Object obj);
        String GetKind(Object obj);
        String GetUniqueId(Object obj);
    }

    public interface IPropertyComparer<TObj>
    {
        String DisplayText { get; }
        Differences.PropertyDifference Compare(TObj obj1, TObj obj2, IComparisonContext context);
    }

    public interface IComparisonParameters
    {
        String ProjectPath { get; }
        String BaseProjectPath { get; }
        String DocumentPath { get; }
        String BaseDocumentPath { get; }
        String OutputPath { get; set; }
        ComparisonKind ComparisonKind { get; }
        DocumentKind DocumentKind { get; }
    }

    /// <summary>
    /// Values can be combined as flags; All is Sch and Pcb together, and None (zero) selects
    /// neither.
    /// </summary>
    [Flags]
    public enum DocumentKind
    {
        None = 0,
        Sch = 1,
        Pcb = 2,
        All = Sch | Pcb
    }
}
