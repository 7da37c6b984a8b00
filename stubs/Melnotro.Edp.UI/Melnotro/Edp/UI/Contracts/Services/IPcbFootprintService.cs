// Stand-in for the host's interface Melnotro.Edp.UI.Contracts.Services.IPcbFootprintService.
namespace Melnotro.Edp.UI.Contracts.Services
{
    public interface IPcbFootprintService
    {
    }
}
