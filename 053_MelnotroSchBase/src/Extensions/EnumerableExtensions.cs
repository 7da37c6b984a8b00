using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Base.Extensions;

public static class EnumerableExtensions
{
    /// <summary>
    /// Every item but the last one, in order.
    /// </summary>
    public static IEnumerable<T> TakeAllButLast<T>(this IEnumerable<T> source)
    {
        using var enumerator = source.GetEnumerator();
        if (!enumerator.MoveNext())
            yield break;

        var previous = enumerator.Current;
        while (enumerator.MoveNext())
        {
            yield return previous;
            previous = enumerator.Current;
        }
    }

    /// <summary>
    /// Runs the action on each item, in order.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }

    /// <summary>
    /// Whether the value equals any of the candidates.
    /// </summary>
    public static bool OneOf<T>(this T value, params T[] candidates)
    {
        return Array.IndexOf(candidates, value) >= 0;
    }

    /// <summary>
    /// Adds each item to the set, in order.
    /// </summary>
    public static void AddRange<T>(this ISet<T> set, IEnumerable<T> items)
    {
        foreach (var item in items)
            set.Add(item);
    }

    /// <summary>
    /// A sequence of the one item.
    /// </summary>
    public static IEnumerable<T> ToSingleItemSequence<T>(this T item)
    {
        yield return item;
    }

    /// <summary>
    /// Removes the first string equal to the item under the comparison; false when there is none.
    /// </summary>
    public static bool Remove(this List<string> list, string item, StringComparison comparison)
    {
        int index = list.FindIndex(s => string.Equals(s, item, comparison));
        if (index < 0)
            return false;
        list.RemoveAt(index);
        return true;
    }
}
