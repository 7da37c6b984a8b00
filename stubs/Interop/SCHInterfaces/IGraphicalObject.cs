// Stand-in for the host's interop interface SCHInterfaces.IGraphicalObject.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IGraphicalObject : IBasicContainer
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
        void SetState_CompilationMasked(bool value);
        Basic.TCoordRect GetState_BoundingRectangle(int rectangleType);
        void SetState_Color(uint value);
        void SetState_AreaColor(uint value);
        bool GetState_DisplayError();
        uint GetState_ErrorColor();
        bool GetState_Thickened();
        IGraphicalObject GetState_GraphicalContainer();
        ISchDocument GetDocument();
        void MoveByXY(int dx, int dy);
        void MoveToXY(int x, int y);
        void RotateBy90(TLocation center, TRotationBy90 rotateBy);
        TLocation GetState_CenterLocation();
        string GetState_LocationString();
        string GetState_ErrorString();
        string GetState_Text();
        string GetState_TextForFindReplace();
        void SetState_TextForFindReplace(string value);
        void SetState_xSizeySize();
        void SetState_Dimmed(bool value);
        void SetState_SelectionFlag(bool value);
        void SetState_OwnerPartId(int value);
        void SetState_OwnerPartDisplayMode(int value);
        void GraphicallyInvalidate();
        void Mirror(TLocation axisLocation);
        int GetState_OwnerPartId();
        bool CanDelete();
        void SetEnableDraw(bool value);
        void SetSelectionWithHitLocation(bool value, rt_basic.TLocation location);
    }
}
