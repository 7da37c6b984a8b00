// Stand-in for the host's interop interface SDFInterfaces.ISDFDocument.
namespace SDFInterfaces
{
    public interface ISDFDocument
    {
        object GetProperty_ChartCollection();
    }
}
