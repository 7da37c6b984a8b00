// Stand-in for the host's interop interface SCHInterfaces.IGraphicalObject.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IGraphicalObject
    {
        uint GetState_AreaColor();
        uint GetState_Color();
        bool GetState_Disabled();
        int GetState_ErrorKind();
        int GetState_UnionIndex();
        bool HasOwnBoundingRectangle();
        TLocation GetState_Location();
        bool GetState_GraphicallyLocked();
        void SetState_Selection(bool value);
        Basic.TCoordRect GetState_OwnBoundingRectangle();
        Rt_Schematic.TObjectId GetState_ObjectId();
        string GetState_UniqueId();
    }
}
