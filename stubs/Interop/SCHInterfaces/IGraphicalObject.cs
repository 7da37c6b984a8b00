// Stand-in for the host's interop interface SCHInterfaces.IGraphicalObject.
namespace SCHInterfaces
{
    public interface IGraphicalObject
    {
    }
}
