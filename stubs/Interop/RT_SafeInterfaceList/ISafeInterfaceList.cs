// Stand-in for the host's interop interface RT_SafeInterfaceList.ISafeInterfaceList.
namespace RT_SafeInterfaceList
{
    public interface ISafeInterfaceList
    {
        int GetCount();
        object GetItem(int index);
        int GetCount_ISafeInterfaceList();
        object Get_ISafeInterfaceList(int index);
        void Add_ISafeInterfaceList(object item);
        void Clear_ISafeInterfaceList();
    }
}
