// Stand-in for the host's interop interface SCHInterfaces.IRectangularGroup.
namespace SCHInterfaces
{
    public interface IRectangularGroup : IGraphicalObject
    {
    }
}
