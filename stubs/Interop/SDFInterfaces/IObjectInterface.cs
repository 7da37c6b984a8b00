// Stand-in for the host's interop interface SDFInterfaces.IObjectInterface.
namespace SDFInterfaces
{
    public interface IObjectInterface
    {
    }
}
