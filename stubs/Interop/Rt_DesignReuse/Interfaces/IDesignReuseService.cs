// Stand-in for the host's interop interface Rt_DesignReuse.Interfaces.IDesignReuseService.
namespace Rt_DesignReuse.Interfaces
{
    public interface IDesignReuseService
    {
        void CreateSnippet();
    }
}
