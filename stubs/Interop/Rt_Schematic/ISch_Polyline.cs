// Stand-in for the host's interop interface Rt_Schematic.ISch_Polyline.
namespace Rt_Schematic
{
    public interface ISch_Polyline : ISch_BasicPolyline
    {
        TLineShape GetState_StartLineShape();
        TLineShape GetState_EndLineShape();
        TSize GetState_LineShapeSize();
        void SetState_StartLineShape(TLineShape value);
        void SetState_EndLineShape(TLineShape value);
        void SetState_LineShapeSize(TSize value);
    }
}
