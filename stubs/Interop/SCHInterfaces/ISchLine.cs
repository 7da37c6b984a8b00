// Stand-in for the host's interop interface SCHInterfaces.ISchLine.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchLine : IGraphicalObject
    {
        TLineStyle GetState_LineStyle();
        TSize GetState_LineWidth();
        TLocation GetState_Corner();
    }
}
