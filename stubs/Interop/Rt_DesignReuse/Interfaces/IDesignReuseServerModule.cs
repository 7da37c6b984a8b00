// Stand-in for the host's interop interface Rt_DesignReuse.Interfaces.IDesignReuseServerModule.
namespace Rt_DesignReuse.Interfaces
{
    public interface IDesignReuseServerModule
    {
        IDesignReuseService GetDesignReuseService();
    }
}
