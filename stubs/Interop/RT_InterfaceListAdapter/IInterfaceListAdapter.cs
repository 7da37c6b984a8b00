// Stand-in for the host's interop interface RT_InterfaceListAdapter.IInterfaceListAdapter.
namespace RT_InterfaceListAdapter
{
    public interface IInterfaceListAdapter
    {
        int GetCount();
        object Get(int index);
    }
}
