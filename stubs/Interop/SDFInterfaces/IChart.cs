// Stand-in for the host's interop interface SDFInterfaces.IChart.
namespace SDFInterfaces
{
    public interface IChart
    {
        string GetProperty_Id();
        string GetProperty_Name();
        bool GetProperty_IsMeasurementTableChart();
        bool GetProperty_IsSensitivityChart();
        string GetProperty_RelatedChartId();
        IChartCollection GetProperty_Parent();
        void SetProperty_Visible(bool value);
        int GetProperty_ExpressionCount();
        TExpressionData GetProperty_Expression(int index);
        IMeasurementInfo GetProperty_Measurements(int index);
    }
}
