// Stand-in for the host's interop interface SDFInterfaces.IChart.
namespace SDFInterfaces
{
    public interface IChart
    {
    }
}
