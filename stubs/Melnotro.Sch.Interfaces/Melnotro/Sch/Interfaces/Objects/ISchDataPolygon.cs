// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataPolygon.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataPolygon : ISchDataGraphicalObject
    {
        ISchDataVertices GetVertices();
        TSize GetLineWidth();
        TLineStyle GetLineStyle();
        void SetLineStyle(TLineStyle argValue);
    }
}
