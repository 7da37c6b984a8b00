// Stand-in for the host's interop interface SDFInterfaces.IMeasurementInfo: the measurements of an expression.
namespace SDFInterfaces
{
    public interface IMeasurementInfo
    {
        int GetMeasurementCount();
        string GetMeasurementName(int index);
        string GetMeasurementType(int index);
        string GetMeasurementValue(int index);
        int GetParameterCount(int index);
        string GetParameterName(int index, int parameterIndex);
        string GetParameterValue(int index, int parameterIndex);
    }
}
