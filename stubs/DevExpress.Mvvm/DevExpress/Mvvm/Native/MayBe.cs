// Stand-in for DevExpress's DevExpress.Mvvm.Native collection helpers (the ForEach and ToReadOnlyCollection extensions).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items) => new ReadOnlyCollection<T>(items.ToList());
    }
}
