// Stand-in for the host's interop interface RT_PolyShapeUtils_Interfaces.IShape.
namespace RT_PolyShapeUtils_Interfaces
{
    public interface IShape
    {
    }
}
