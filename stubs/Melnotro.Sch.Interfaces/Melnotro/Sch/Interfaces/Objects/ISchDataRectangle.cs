// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataRectangle.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataRectangle : ISchDataGraphicalObject
    {
        void SetTransparent(bool value);
        void SetLineWidth(TSize value);
        void SetIsSolid(bool value);
        void SetCorner(TLocation value);
        TLocation GetCorner();
    }
}
