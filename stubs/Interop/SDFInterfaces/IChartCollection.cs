// Stand-in for the host's interop interface SDFInterfaces.IChartCollection.
namespace SDFInterfaces
{
    public interface IChartCollection
    {
        int GetProperty_ChartCount();
        IChart GetProperty_Chart(int index);
        IChart GetProperty_ChartById(string id);
        void SetProperty_ActiveChart(IChart chart);
        void DeleteChart(IChart chart);
    }
}
