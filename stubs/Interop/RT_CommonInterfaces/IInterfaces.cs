// Stand-in for the host's interop interface RT_CommonInterfaces.IInterfaces.
namespace RT_CommonInterfaces
{
    public interface IInterfaces
    {
        int GetCount();
        object GetItem(int index);
        void Add(object item);
    }
}
