// Stand-in for the host's interop interface SCHInterfaces.IBasicPolyline.
namespace SCHInterfaces
{
    public interface IBasicPolyline
    {
    }
}
