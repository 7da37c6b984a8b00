// Stand-in for the host's interop interface Rt_SiSupport.ISiSupportServerModule.
namespace Rt_SiSupport
{
    public interface ISiSupportServerModule
    {
    }
}
