// Stand-in for the host's interop interface SDFInterfaces.IPrimitiveList.
namespace SDFInterfaces
{
    public interface IPrimitiveList
    {
    }
}
