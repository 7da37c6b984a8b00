// Stand-in for the host's interop enum Rt_Comments.Interfaces.TDrawingItemType (dtPolyline and PolyLine are other spellings of tditPolyline).

namespace Rt_Comments.Interfaces
{
    public enum TDrawingItemType
    {
        tditPolyline,
        dtPolyline = tditPolyline,
        PolyLine = tditPolyline
    }
}
