// Stand-in for the host's interop interface SCHInterfaces.IGraphicalObject.
namespace SCHInterfaces
{
    public interface IGraphicalObject
    {
        void SetState_Selection(bool value);
        Basic.TCoordRect GetState_OwnBoundingRectangle();
        Rt_Schematic.TObjectId GetState_ObjectId();
        string GetState_UniqueId();
    }
}
