// Stand-in for the host's interop interface RT_PolyShapeUtils_Interfaces.IIntersectedEdgesIndexPairList.
namespace RT_PolyShapeUtils_Interfaces
{
    public interface IIntersectedEdgesIndexPairList
    {
    }
}
