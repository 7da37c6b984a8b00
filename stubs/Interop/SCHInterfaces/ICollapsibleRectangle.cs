// Stand-in for the host's interop interface SCHInterfaces.ICollapsibleRectangle.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ICollapsibleRectangle : IRectangle
    {
        bool GetState_Collapsed();
        void SetState_Collapsed(bool collapsed);
    }
}
