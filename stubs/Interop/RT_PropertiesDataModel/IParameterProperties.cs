// Stand-in for the host's interop interface RT_PropertiesDataModel.IParameterProperties.
namespace RT_PropertiesDataModel
{
    public interface IParameterProperties
    {
        object GetParameter();
        bool IsReadOnly();
        object GetParameterSet();
    }
}
