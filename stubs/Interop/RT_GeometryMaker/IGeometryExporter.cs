// Stand-in for the host's interop interface RT_GeometryMaker.IGeometryExporter: a source of exported geometry.
namespace RT_GeometryMaker
{
    public interface IGeometryExporter
    {
        IGeometryOperationList ExportGeometry();
    }
}
