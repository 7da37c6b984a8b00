// Stand-in for the host's interop interface SCHInterfaces.ISchematicUtils.
namespace SCHInterfaces
{
    public interface ISchematicUtils
    {
    }
}
