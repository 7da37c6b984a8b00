// Stand-in for the host's interop interface Rt_Schematic.ISch_Line.
namespace Rt_Schematic
{
    public interface ISch_Line : ISch_GraphicalObject
    {
        string GetState_Handle();
        void SetState_Location(rt_basic.TLocation value);
        void SetState_LineWidth(TSize value);
        void SetState_LineStyle(TLineStyle value);
        void SetState_Corner(rt_basic.TLocation value);
        TSize GetState_LineWidth();
        TLineStyle GetState_LineStyle();
        rt_basic.TLocation GetState_Corner();
    }
}
