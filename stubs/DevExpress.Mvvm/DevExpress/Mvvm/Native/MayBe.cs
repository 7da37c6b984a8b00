// Stand-in for DevExpress's DevExpress.Mvvm.Native collection helpers (the ForEach extension).
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
