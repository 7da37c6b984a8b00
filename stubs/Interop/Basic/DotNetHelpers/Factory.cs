// Stand-in for the host's interop helper factory Basic.DotNetHelpers.Factory.
using rt_basic;
using RT_InterfaceListAdapter;

namespace Basic.DotNetHelpers
{
    public static class Factory
    {
        public static IInterfaceListAdapter CreateInterfaceListAdapter(IInterfaceList list)
        {
            return new ListAdapter(list);
        }

        private sealed class ListAdapter : IInterfaceListAdapter
        {
            private readonly IInterfaceList list;

            public ListAdapter(IInterfaceList list)
            {
                this.list = list;
            }

            public int GetCount() => list.GetCount();

            public object Get(int index) => list.GetItem(index);
        }
    }
}
