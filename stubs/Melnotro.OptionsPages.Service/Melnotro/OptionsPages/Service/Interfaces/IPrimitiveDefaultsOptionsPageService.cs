// Stand-in for the host's interface Melnotro.OptionsPages.Service.Interfaces.IPrimitiveDefaultsOptionsPageService.
namespace Melnotro.OptionsPages.Service.Interfaces
{
    public interface IPrimitiveDefaultsOptionsPageService
    {
    }
}
