// Stand-in for the host's interop interface RT_GeometryMaker.IGeometryOperationList: a list of exported geometry operations.
namespace RT_GeometryMaker
{
    public interface IGeometryOperationList
    {
    }
}
