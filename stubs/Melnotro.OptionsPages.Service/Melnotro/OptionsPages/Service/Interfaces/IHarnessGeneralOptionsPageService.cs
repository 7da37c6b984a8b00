// Stand-in for the host's interface Melnotro.OptionsPages.Service.Interfaces.IHarnessGeneralOptionsPageService.
namespace Melnotro.OptionsPages.Service.Interfaces
{
    public interface IHarnessGeneralOptionsPageService
    {
    }
}
