// Stand-in for the host's interop interface Rt_Schematic.ISch_Rectangle.
namespace Rt_Schematic
{
    public interface ISch_Rectangle : ISch_GraphicalObject
    {
        void SetState_Transparent(bool value);
        ISch_BasicContainer GetState_SchBasicContainer();
        bool GetState_Transparent();
        rt_basic.TLocation GetState_Corner();
        void SetState_Corner(rt_basic.TLocation value);
        TSize GetState_LineWidth();
        bool GetState_IsSolid();
        rt_basic.TLocation GetState_Location();
        void SetState_LineWidth(TSize value);
        void SetState_IsSolid(bool value);
    }
}
