// Stand-in for the host's interop interface Rt_EDMS.IParameterValueConvertorFactory.
namespace Rt_EDMS
{
    public interface IParameterValueConvertorFactory
    {
    }
}
