// Stand-in for the host's interop interface SCHInterfaces.IDataModelUtils, which the schematic core's data model utilities implement for the host.
namespace SCHInterfaces
{
    public interface IDataModelUtils
    {
    }
}
