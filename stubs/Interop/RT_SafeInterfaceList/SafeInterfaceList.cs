// Stand-in for the host's interop class RT_SafeInterfaceList.SafeInterfaceList: a plain list of interface pointers.
using System.Collections.Generic;
using System.Linq;

namespace RT_SafeInterfaceList
{
    public class SafeInterfaceList : ISafeInterfaceList
    {
        private readonly List<object> items;

        public SafeInterfaceList() : this(new List<object>())
        {
        }

        public SafeInterfaceList(List<object> items)
        {
            this.items = items;
        }

        public int GetCount() => items.Count;
        public object GetItem(int index) => items[index];
        public int GetCount_ISafeInterfaceList() => items.Count;
        public object Get_ISafeInterfaceList(int index) => items[index];
        public void Add_ISafeInterfaceList(object item) => items.Add(item);
        public void Clear_ISafeInterfaceList() => items.Clear();

        /// <summary>The items of type T, in list order.</summary>
        public IEnumerable<T> GetItems<T>() => items.OfType<T>();

        public static IEnumerable<T> GetItems<T>(ISafeInterfaceList list) =>
            Enumerable.Range(0, list.GetCount_ISafeInterfaceList()).Select(list.Get_ISafeInterfaceList).OfType<T>();
    }
}
