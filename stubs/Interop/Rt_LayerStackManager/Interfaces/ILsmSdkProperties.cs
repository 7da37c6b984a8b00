// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILsmSdkProperties.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILsmSdkProperties
    {
        bool ContainsKey(string key);
        object GetValue(string key);
    }
}
