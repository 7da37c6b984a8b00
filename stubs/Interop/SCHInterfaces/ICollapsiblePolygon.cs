// Stand-in for the host's interop interface SCHInterfaces.ICollapsiblePolygon.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ICollapsiblePolygon : IGraphicalObject
    {
        bool GetState_Collapsed();
        void SetState_Collapsed(bool collapsed);
    }
}
