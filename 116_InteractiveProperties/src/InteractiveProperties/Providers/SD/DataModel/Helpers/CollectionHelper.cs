/*
 * Hands out one shared zero-length array per element type, so repeated empty results allocate
 * nothing new.
 */
using System.Collections.Generic;

namespace InteractiveProperties.Providers.SD.DataModel.Helpers;
public static class CollectionHelper
{
    public static IEnumerable<T> Empty<T>(this IEnumerable<T> enumerable) => EmptyArray<T>.Value;

    public static T[] Empty<T>() => EmptyArray<T>.Value;

    public static class EmptyArray<T>
    {
        public static readonly T[] Value = new T[0];
    }
}
