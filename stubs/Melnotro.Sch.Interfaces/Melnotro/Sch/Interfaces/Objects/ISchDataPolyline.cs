// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataPolyline.
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataPolyline : ISchDataPolygon
    {
        TSize GetLineShapeSize();
        void SetLineShapeSize(TSize argValue);
    }
}
