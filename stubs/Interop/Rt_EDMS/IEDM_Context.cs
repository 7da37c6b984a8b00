// Stand-in for the host's interop interface Rt_EDMS.IEDM_Context.
namespace Rt_EDMS
{
    public interface IEDM_Context
    {
        object GetParameterIntf(string name);
        void SetParameter(string name, string value);
        string GetParameter(string name, string defaultValue);
    }
}
