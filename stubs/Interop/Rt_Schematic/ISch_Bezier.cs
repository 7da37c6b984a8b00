// Stand-in for the host's interop interface Rt_Schematic.ISch_Bezier.
namespace Rt_Schematic
{
    public interface ISch_Bezier : ISch_BasicPolyline
    {
        void SetState_LineWidth(TSize value);
        void SetState_IsSolid(bool value);
        void SetState_Transparent(bool value);
    }
}
