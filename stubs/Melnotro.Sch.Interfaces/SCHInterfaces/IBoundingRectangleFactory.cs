// Stand-in for the host's interop interface SCHInterfaces.IBoundingRectangleFactory (here, beside 032's TBoundingRectangleType it takes).
namespace SCHInterfaces
{
    public interface IBoundingRectangleFactory
    {
        IBoundingRectangle Create(TBoundingRectangleType boundingRectangleTypeType, IGraphicalObject grafObject, ref Rt_Schematic.TObjectSet objectSet);
    }
}
