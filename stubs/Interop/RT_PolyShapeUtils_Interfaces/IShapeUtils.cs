// Stand-in for the host's interop interface RT_PolyShapeUtils_Interfaces.IShapeUtils.
namespace RT_PolyShapeUtils_Interfaces
{
    public interface IShapeUtils
    {
        bool FindAllSelfIntersections(out IIntersectedEdgesIndexPairList argIntersections, out IPoint2DList argPoints);
    }
}
