// Stand-in for the host's interop interface SDFInterfaces.IPrimitive.
namespace SDFInterfaces
{
    public interface IPrimitive
    {
    }
}
