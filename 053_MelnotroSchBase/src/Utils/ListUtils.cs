using System;
using System.Collections.Generic;


namespace Melnotro.Sch.Base.Utils;

/// <summary>
/// Builds sequences over count-and-index style collections, such as COM lists.
/// </summary>
public static class ListUtils
{
    /// <summary>
    ///     <para>Get sequence of objects based on their count and getter function.</para>
    ///     <para>The sequence is evaluated lazily and can be enumerated multiple times.</para>
    /// </summary>
    /// <typeparam name="T">The type of the objects.</typeparam>
    /// <param name="count">The number of objects to retrieve.</param>
    /// <param name="getterFunc">The function used to retrieve an object at a given index.</param>
    /// <returns>An IEnumerable of objects of type T.</returns>
    public static IEnumerable<T> GetObjects<T>(this int count, Func<int, T> getterFunc)
    {
        // A count of zero or less yields an empty sequence. The getter is called again on each
        // enumeration.
        for (var i = 0; i < count; ++i)
            yield return getterFunc(i);
    }

    /// <summary>
    /// The objects of type T among those the getter returns, in index order; the others are
    /// skipped, and so are those the predicate, where given, rejects.
    /// </summary>
    public static IEnumerable<T> GetObjects<T>(this int count, Func<int, object> getterFunc, Func<T, bool> predicate = null) where T : class
    {
        for (var i = 0; i < count; ++i)
        {
            if (getterFunc(i) is T item && (predicate == null || predicate(item)))
                yield return item;
        }
    }

    /// <summary>
    ///     <para>Get sequence of objects based on their count and getter function.</para>
    ///     <para>
    ///     Each object is wrapped in <see cref="ComWrapperExt{T}"/> and released
    ///     once the enumeration moves on to the next object.
    ///     </para>
    /// </summary>
    /// <typeparam name="T">The type of the objects.</typeparam>
    /// <param name="count">The number of objects to retrieve.</param>
    /// <param name="getterFunc">The function used to retrieve an object at a given index.</param>
    /// <param name="owner">The owner of the objects.</param>
    /// <returns>An IEnumerable of objects of type T.</returns>
    public static IEnumerable<T> GetObjectsRelease<T>(int count, Func<int, T> getterFunc, object owner)
    {
        // Each wrapper is disposed when the iterator resumes or the enumeration ends. A caller
        // must not use an item after moving past it.
        for (var i = 0; i < count; ++i)
        {
            using var wrapper = new ComWrapperExt<T>(getterFunc(i), owner, false);
            yield return wrapper.Value;
        }
    }
}
