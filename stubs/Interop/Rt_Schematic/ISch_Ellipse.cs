// Stand-in for the host's interop interface Rt_Schematic.ISch_Ellipse.
namespace Rt_Schematic
{
    public interface ISch_Ellipse : ISch_GraphicalObject
    {
        bool GetState_Transparent();
        TSize GetState_LineWidth();
        bool GetState_IsSolid();
        int GetState_SecondaryRadius();
        rt_basic.TLocation GetState_Location();
        int GetState_Radius();
        void SetState_LineWidth(TSize value);
        void SetState_IsSolid(bool value);
        void SetState_Radius(int value);
        void SetState_SecondaryRadius(int value);
        void SetState_Transparent(bool value);
    }
}
