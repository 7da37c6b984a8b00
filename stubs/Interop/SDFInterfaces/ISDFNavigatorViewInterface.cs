// Stand-in for the host's interop interface SDFInterfaces.ISDFNavigatorViewInterface: the marker of a sim-data navigator view.
namespace SDFInterfaces
{
    public interface ISDFNavigatorViewInterface
    {
    }
}
