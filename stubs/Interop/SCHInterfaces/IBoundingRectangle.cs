// Stand-in for the host's interop interface SCHInterfaces.IBoundingRectangle.
namespace SCHInterfaces
{
    public interface IBoundingRectangle
    {
        Basic.TCoordRect Calculate();
    }
}
