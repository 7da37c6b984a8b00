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
        RT_Workspace.TErrorKind GetState_ErrorKind();
        int GetState_UnionIndex();
        bool HasOwnBoundingRectangle();
        TLocation GetState_Location();
        bool GetState_GraphicallyLocked();
        void SetState_Selection(bool value);
        Basic.TCoordRect GetState_OwnBoundingRectangle();
        Rt_Schematic.TObjectId GetState_ObjectId();
        string GetState_UniqueId();
        bool GetState_Selection();
        bool GetState_EnableDraw();
        void SetState_EnableDraw(bool value);
        bool GetState_Dimmed();
        bool GetState_CompilationMasked();
        Basic.TCoordRect GetState_BoundingRectangle(int rectangleType);
        void SetState_Color(uint value);
        void SetState_AreaColor(uint value);
        bool GetState_DisplayError();
        uint GetState_ErrorColor();
        bool GetState_Thickened();
        IGraphicalObject GetState_GraphicalContainer();
        ISchDocument GetDocument();
        void MoveByXY(int dx, int dy);
    }
}
