// Stand-in for the host's interop interface SCHInterfaces.ISchBlanket.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ISchBlanket
    {
        TLineStyle GetState_LineStyle();
    }
}
