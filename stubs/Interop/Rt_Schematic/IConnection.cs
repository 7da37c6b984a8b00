// Stand-in for the host's interop interface Rt_Schematic.IConnection.
namespace Rt_Schematic
{
    public interface IConnection
    {
        rt_basic.TLocation GetState_Location();
        int GetState_ObjectsCount();
        bool GetState_IsManualJunction();
        TSize GetState_Size();
        void SetState_Location(rt_basic.TLocation argValue);
        void SetState_ObjectsCount(int argValue);
        void SetState_IsManualJunction(bool argValue);
        void SetState_Size(TSize argValue);
    }
}
