// Stand-in for the host's interop interface SCHInterfaces.IEllipse.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IEllipse : IGraphicalObject
    {
        bool GetState_IsSolid();
        TSize GetState_LineWidth();
        int GetState_Radius();
        int GetState_SecondaryRadius();
        bool GetState_Transparent();
    }
}
