// Stand-in for the host's interop interface SCHInterfaces.IErrorMarker.
namespace SCHInterfaces
{
    public interface IErrorMarker : IGraphicalObject
    {
    }
}
