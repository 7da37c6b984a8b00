// Stand-in for the host's interop interface RT_PolyShapeUtils_Interfaces.IPoint2DList.
namespace RT_PolyShapeUtils_Interfaces
{
    public interface IPoint2DList
    {
        int GetCount();
        TPoint2D GetPoint(int index);
    }
}
