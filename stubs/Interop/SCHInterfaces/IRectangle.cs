// Stand-in for the host's interop interface SCHInterfaces.IRectangle.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IRectangle : IGraphicalObject
    {
        bool GetState_IsSolid();
        TSize GetState_LineWidth();
        bool GetState_Transparent();
        TLocation GetState_Corner();
        Rt_Schematic.TLineStyle GetState_LineStyle();
    }
}
