// Stand-in for the host's interop interface rt_basic.IInterfaceList.
namespace rt_basic
{
    public interface IInterfaceList
    {
        int GetCount();
        int Count { get; }
        object GetItem(int index);
    }
}
