// Stand-in for the host's interface list object: items in order; subtracting leaves the items the other list lacks.
using System.Collections.Generic;
using System.Linq;

namespace rt_basic
{
    public class InterfaceList : IInterfaceList, IUT_InterfaceList
    {
        public InterfaceList(IEnumerable<object> items)
        {
            Items = items.ToList();
        }

        public List<object> Items { get; }

        public int Count => Items.Count;

        public int GetCount() => Items.Count;

        public object GetItem(int index) => Items[index];

        public IInterfaceList Subtract(IInterfaceList other)
        {
            var others = DurableObjectsHelper.Enumerate(other).ToList();
            return new InterfaceList(Items.Where(item => !others.Contains(item)));
        }
    }
}
