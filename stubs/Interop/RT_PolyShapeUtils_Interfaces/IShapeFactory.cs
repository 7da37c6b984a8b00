// Stand-in for the host's interop interface RT_PolyShapeUtils_Interfaces.IShapeFactory.
namespace RT_PolyShapeUtils_Interfaces
{
    public interface IShapeFactory
    {
    }
}
