// Stand-in for the host's interop interface SCHInterfaces.ISchCommandManagerExt.
namespace SCHInterfaces
{
    public interface ISchCommandManagerExt : Rt_Schematic.ISchCommandManager
    {
        void SetObject(IGraphicalObject obj);
        void SetSelectedObjects(ISelectedObjects selectedObjects);
        bool BeginTransaction(TSchCommandType argCommandType);
        void UpdatePinsAndReroute();
        void Rotate(rt_basic.TLocation argCenter, Rt_Schematic.TRotationBy90 argRotation);
        void UpdateSchData();
        void StoreChanges();
    }
}
