// Stand-in for the host's interop interface SCHInterfaces.IConnection.
namespace SCHInterfaces
{
    public interface IConnection
    {
        bool GetState_IsManualJunction();
        int GetState_ObjectsCount();
        Rt_Schematic.TSize GetState_Size();
        rt_basic.TLocation GetState_Location();
    }
}
