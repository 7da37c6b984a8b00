// Stand-in for the host's interop interface Rt_Schematic.ISch_GraphicalObject.
namespace Rt_Schematic
{
    public interface ISch_GraphicalObject : ISch_BasicContainer
    {
        void SetState_Color(uint value);
        void GraphicallyInvalidate();
        bool GetState_GraphicallyLocked();
        uint GetState_Color();
        uint GetState_AreaColor();
        rt_basic.TLocation GetState_Location();
        void SetState_Location(rt_basic.TLocation value);
        void SetState_AreaColor(uint value);
        Basic.TCoordRect BoundingRectangle();
        Basic.TCoordRect BoundingRectangle_Full();
        void SetState_EnableDraw(bool value);
        bool GetState_Selection();
        void SetState_GraphicallyLocked(bool value);
        void SetState_UniqueId(string value);
        int GetState_OwnerPartId();
        void SetState_OwnerPartId(int value);
    }
}
