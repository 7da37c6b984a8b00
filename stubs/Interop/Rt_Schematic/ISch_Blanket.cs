// Stand-in for the host's interop interface Rt_Schematic.ISch_Blanket.
namespace Rt_Schematic
{
    public interface ISch_Blanket : ISch_Polygon
    {
        TLineStyle GetState_LineStyle();
        bool GetState_Collapsed();
        void SetState_LineStyle(TLineStyle value);
        void SetState_Collapsed(bool value);
    }
}
