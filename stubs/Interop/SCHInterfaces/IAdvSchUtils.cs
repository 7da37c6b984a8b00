// Stand-in for the host's interop interface SCHInterfaces.IAdvSchUtils.
namespace SCHInterfaces
{
    public interface IAdvSchUtils
    {
        void SetUtils(ISchematicUtils utils);
    }
}
