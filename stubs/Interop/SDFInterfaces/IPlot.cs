// Stand-in for the host's interop interface SDFInterfaces.IPlot.
namespace SDFInterfaces
{
    public interface IPlot
    {
    }
}
