// Stand-in for DevExpress.Data.Extensions' list helpers: index look-ups on a list.
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Extensions
{
    public static class ListExtensions
    {
        public static int FindIndex<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                    return i;
            }
            return -1;
        }

        public static bool TryGetValue<T>(this IList<T> list, int index, out T value)
        {
            bool found = index >= 0 && index < list.Count;
            value = found ? list[index] : default;
            return found;
        }
    }
}
